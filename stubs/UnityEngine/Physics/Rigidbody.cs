// Stand-in for UnityEngine.Rigidbody and RigidbodyConstraints (Unity engine): integrates velocity and added force each fixed step unless kinematic.
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, Step never applies gravity, whatever useGravity says, and MovePosition and
    /// MoveRotation set the transform at once rather than at the next physics step.
    /// </summary>
    public class Rigidbody : Component
    {
        private Vector3 _force;

        public float mass = 1f;
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public bool freezeRotation;
        public RigidbodyConstraints constraints;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public void AddForce(Vector3 force)
        {
            _force += force;
        }

        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }

        public void MoveRotation(Quaternion rot)
        {
            transform.rotation = rot;
        }

        internal void Step(float deltaTime)
        {
            if (!isKinematic)
            {
                velocity += _force / mass * deltaTime;
                transform.position += velocity * deltaTime;
                if (!freezeRotation && angularVelocity.sqrMagnitude > 0f)
                {
                    transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * deltaTime * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
                }
            }
            _force = Vector3.zero;
        }
    }

    public enum RigidbodyConstraints
    {
        None = 0
    }
}
