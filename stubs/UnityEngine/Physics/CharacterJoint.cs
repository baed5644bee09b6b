// Stand-in for UnityEngine.CharacterJoint (Unity engine): a joint holding the body it is connected to.
namespace UnityEngine
{
    public class CharacterJoint : Component
    {
        public Rigidbody connectedBody;
    }
}
