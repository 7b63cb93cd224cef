// Stand-in for UnityEngine (Unity's engine API): the camera and its projection.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f;

        public static Camera main
        {
            get
            {
                foreach (var c in Scene.All<Camera>())
                    if (c.enabled && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        /// <summary>
        /// Aspect is always the full screen's width over its height here and cannot be assigned,
        /// unlike Unity, where it follows the camera's viewport rect and can be set.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;

        // Half height of the view at distance z along forward.
        float HalfHeight(float z) => orthographic ? orthographicSize : Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f) * z;

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfHeight(v.z);
            return new Vector3(v.x / (h * aspect) * 0.5f + 0.5f, v.y / h * 0.5f + 0.5f, v.z);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float h = HalfHeight(nearClipPlane);
            float x = (pos.x / Screen.width - 0.5f) * 2f * h * aspect, y = (pos.y / Screen.height - 0.5f) * 2f * h;
            Vector3 origin = transform.position + transform.rotation * new Vector3(x, y, nearClipPlane);
            return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
        }
    }
}
