// Stand-in for UnityEngine.CanvasGroup (Unity engine UI): alpha and input flags for a group of UI elements.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
