// Stand-in for UnityEngine.EventSystems.EventSystem (Unity engine): plain, it hit-tests no UI, so no pointer is over a UI object.
namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; set; } = new EventSystem();

        public bool IsPointerOverGameObject(int pointerId)
        {
            return false;
        }
    }
}
