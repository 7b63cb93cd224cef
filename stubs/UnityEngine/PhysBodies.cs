// Stand-in for UnityEngine (Unity's engine API): rigidbodies and joints.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f, drag;
        public bool useGravity = true, isKinematic;
        Vector3 force, movePos;
        Quaternion moveRot;
        bool moving, turning;

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public void AddForce(Vector3 f) => force += f;
        public void MovePosition(Vector3 p) { movePos = p; moving = true; }
        public void MoveRotation(Quaternion r) { moveRot = r; turning = true; }

        internal void Integrate(float dt)
        {
            if (!isKinematic)
            {
                if (useGravity) velocity += Physics.gravity * dt;
                velocity += force / mass * dt;
                velocity *= 1f / (1f + drag * dt);
                position += velocity * dt;
                float w = angularVelocity.magnitude;
                if (w > 0f) rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * rotation;
            }
            force = Vector3.zero;
            if (moving) { position = movePos; moving = false; }
            if (turning) { rotation = moveRot; turning = false; }
        }
    }

    public struct JointLimits { public float min, max; }

    // Holds its own body at the offset it had from connectedBody when that was set.
    public class Joint : Component
    {
        public Vector3 axis = Vector3.right, anchor;
        Rigidbody connected;
        Vector3 offPos, last;
        Quaternion offRot;

        public Rigidbody connectedBody
        {
            get => connected;
            set
            {
                connected = value;
                var b = GetComponent<Rigidbody>();
                if (value == null || b == null) return;
                Quaternion inv = Quaternion.Inverse(value.rotation);
                offPos = inv * (b.position - value.position);
                offRot = inv * b.rotation;
                last = b.position;
            }
        }

        internal void Hold(float dt)
        {
            var b = GetComponent<Rigidbody>();
            if (connected == null || b == null) return;
            Vector3 p = connected.position + connected.rotation * offPos;
            b.velocity = (p - last) / dt;
            b.angularVelocity = connected.angularVelocity;
            last = p;
            b.position = p;
            b.rotation = connected.rotation * offRot;
        }
    }

    public class CharacterJoint : Joint { }
    public class FixedJoint : Joint { }
    public class HingeJoint : Joint
    {
        public bool useLimits;
        /// <summary>
        /// Axis, anchor, useLimits and limits are only stored: every joint kind here, hinge and
        /// character joints included, holds its body rigidly at the recorded offset, unlike Unity,
        /// where a hinge lets the body turn about its axis within the limits.
        /// </summary>
        public JointLimits limits;
    }
}
