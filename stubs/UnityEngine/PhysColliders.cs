// Stand-in for UnityEngine (Unity's engine API): colliders, collisions, raycasts and the physics step.
namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        internal abstract Vector3 LocalCenter { get; }
        internal abstract Vector3 LocalSize { get; }

        // World axis-aligned box around the collider's corners, as {x, y, z} arrays.
        internal void WorldBox(float[] min, float[] max)
        {
            Vector3 c = LocalCenter, h = LocalSize * 0.5f;
            for (int i = 0; i < 8; i++)
            {
                var p = transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
                float[] q = { p.x, p.y, p.z };
                for (int a = 0; a < 3; a++)
                {
                    if (i == 0 || q[a] < min[a]) min[a] = q[a];
                    if (i == 0 || q[a] > max[a]) max[a] = q[a];
                }
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => size;
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 1f;
        public int direction = 1;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize
        {
            get
            {
                float d = 2f * radius, l = Mathf.Max(height, d);
                return direction == 0 ? new Vector3(l, d, d) : direction == 1 ? new Vector3(d, l, d) : new Vector3(d, d, l);
            }
        }
    }

    public class Collision
    {
        public readonly GameObject gameObject;
        public readonly Collider collider;
        public readonly Rigidbody rigidbody;
        public Transform transform => gameObject.transform;

        public Collision(GameObject other)
        {
            gameObject = other;
            collider = other.GetComponent<Collider>();
            rigidbody = other.GetComponent<Rigidbody>();
            if (rigidbody == null && collider != null) rigidbody = collider.attachedRigidbody;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider != null ? collider.transform : null;
        public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        // Nearest hit of the ray on the world boxes of active, enabled colliders in the mask;
        // a ray starting inside a box does not hit it (as in Unity).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] min = new float[3], max = new float[3];
            float best = maxDistance;
            foreach (var c in Scene.All<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.WorldBox(min, max);
                float tn = float.MinValue, tf = float.MaxValue;
                int axis = 0;
                bool miss = false;
                for (int a = 0; a < 3 && !miss; a++)
                {
                    if (Mathf.Abs(d[a]) < 1e-8f) { miss = o[a] < min[a] || o[a] > max[a]; continue; }
                    float t1 = (min[a] - o[a]) / d[a], t2 = (max[a] - o[a]) / d[a];
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > tn) { tn = t1; axis = a; }
                    tf = Mathf.Min(tf, t2);
                    miss = tn > tf;
                }
                if (miss || tn < 0f || tn > best) continue;
                best = tn;
                float s = d[axis] > 0f ? -1f : 1f;
                // The normal is always a signed world axis, the face of the world box the ray
                // enters, and the hit point lies on that box; Unity instead gives the point and
                // normal on the collider's real shape, such as a capsule's curved side or a
                // rotated box's face.
                var n = axis == 0 ? new Vector3(s, 0f, 0f) : axis == 1 ? new Vector3(0f, s, 0f) : new Vector3(0f, 0f, s);
                hitInfo = new RaycastHit { point = ray.origin + ray.direction * tn, normal = n, distance = tn, collider = c };
            }
            return hitInfo.collider != null;
        }

        internal static void Step(float dt)
        {
            if (dt <= 0f) return;
            // Bodies are only integrated and joints held; no contacts are detected or resolved and
            // no collision messages are sent, so bodies pass through colliders, unlike Unity's
            // physics step.
            foreach (var rb in Scene.All<Rigidbody>()) rb.Integrate(dt);
            foreach (var j in Scene.All<Joint>()) j.Hold(dt);
        }

        internal static void ResetStatics()
        {
            gravity = new Vector3(0f, -9.81f, 0f);
            AudioListener.pause = false;
            Gizmos.color = Color.white;
        }
    }
}
