// Stand-in for UnityEngine.Collision (Unity engine): a contact, built by the host to send OnCollisionEnter.
namespace UnityEngine
{
    public class Collision
    {
        public Collision(Collider collider)
        {
            this.collider = collider;
        }

        public Collider collider { get; }

        public Transform transform => collider.transform;
    }
}
