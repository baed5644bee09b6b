// Stand-in for UnityEngine.Advertisements.Advertisement (Unity Ads): an ad plays and closes within Show,
// answering through ShowOptions.resultCallback.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        // Host-side: the result every shown ad answers with (Finished unless a test sets another).
        public static ShowResult Result = ShowResult.Finished;

        // An ad has always closed by the time Show returns.
        public static bool isShowing
        {
            get { return false; }
        }

        public static void Initialize(string gameId)
        {
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(Result);
            }
        }
    }
}
