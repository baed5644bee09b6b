// Stand-in for UnityEngine.Advertisements.ShowOptions and ShowResult (Unity Ads).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }
}
