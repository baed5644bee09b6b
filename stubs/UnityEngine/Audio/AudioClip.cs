// Stand-in for UnityEngine.AudioClip (Unity engine): a blank sound named after its file.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
