// Stand-in for UnityEngine.GUIUtility (Unity engine): the system copy buffer.
namespace UnityEngine
{
    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }
}
