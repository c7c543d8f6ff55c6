// Stand-in for UnityEngine.Camera (no Unity here): perspective/orthographic projection over the full Screen; main is the first enabled camera named "Main Camera".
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

        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public Vector2 lensShift { get; set; }
        public float aspect => Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;

        // Half the view's width and height at distance 1 (perspective) or in world units (orthographic).
        Vector2 HalfExtent()
        {
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfExtent();
            float depth = orthographic ? 1f : local.z;
            return new Vector3(local.x / (depth * half.x) * 0.5f + 0.5f, local.y / (depth * half.y) * 0.5f + 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfExtent();
            float depth = orthographic ? 1f : position.z;
            var local = new Vector3((position.x * 2 - 1) * half.x * depth, (position.y * 2 - 1) * half.y * depth, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        // The ray starts on the near plane and runs away from the eye (along forward when orthographic).
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(near, orthographic ? transform.rotation * Vector3.forward : near - transform.position);
        }

        public Ray ScreenPointToRay(Vector3 position) =>
            ViewportPointToRay(new Vector3(position.x / Screen.width, position.y / Screen.height, 0));
    }
}
