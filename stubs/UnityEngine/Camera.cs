// Stand-in for UnityEngine.Camera (no Unity here): perspective projection over the full Screen; main is the first enabled camera named "Main Camera".
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> all = new List<Camera>();

        public Camera() { all.Add(this); }

        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c == null);
                foreach (var c in all)
                    if (c.enabled && c.gameObject.m_Live && c.gameObject.activeInHierarchy && c.gameObject.name == "Main Camera") return c;
                return null;
            }
        }

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public Vector2 lensShift { get; set; }
        public float aspect => Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;

        // Half the view's width and height at distance 1, for Unity's default 60° field of view.
        Vector2 HalfExtent()
        {
            float h = Mathf.Tan(30f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfExtent();
            return new Vector3(local.x / (local.z * half.x) * 0.5f + 0.5f, local.y / (local.z * half.y) * 0.5f + 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        // The ray starts on the near plane and runs away from the eye.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector2 half = HalfExtent();
            var local = new Vector3((position.x / Screen.width * 2 - 1) * half.x, (position.y / Screen.height * 2 - 1) * half.y, 1) * nearClipPlane;
            Vector3 near = transform.position + transform.rotation * local;
            return new Ray(near, near - transform.position);
        }
    }
}
