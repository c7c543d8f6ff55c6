// Stand-in for Canvas, CanvasGroup, CanvasScaler, GraphicRaycaster and RectTransformUtility (no Unity here): a screen-space root canvas spans the screen in pixels, so a UI world position is its screen point.
using UnityEngine.UI;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0 }

    [RequireComponent(typeof(RectTransform)), DisallowMultipleComponent]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
        public Camera worldCamera { get; set; }

        public float scaleFactor
        {
            get { var s = GetComponent<CanvasScaler>(); return s != null && s.enabled ? s.ScaleFactor() : 1f; }
        }

        void Awake() { Drive(); }
        void LateUpdate() { Drive(); }

        // Unity drives a root canvas (every canvas here is screen space): centred on the screen, sized to it, scaled by the CanvasScaler.
        internal void Drive()
        {
            for (var t = transform.parent; t != null; t = t.parent)
                if (t.GetComponent<Canvas>() != null) return;
            var rt = transform as RectTransform;
            if (rt == null) return;
            float s = scaleFactor;
            rt.localScale = new Vector3(s, s, s);
            rt.localRotation = Quaternion.identity;
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.zero;
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = new Vector2(Screen.width / s, Screen.height / s);
            rt.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
        }
    }

    [DisallowMultipleComponent]
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public static class RectTransformUtility
    {
        // With no camera (an overlay canvas) the screen point is the world position's x and y.
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
            var p = cam.WorldToScreenPoint(worldPoint);
            return new Vector2(p.x, p.y);
        }

        // Where the screen point's ray (straight into the screen with no camera) meets the rect's plane.
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector2.zero;
            var ray = cam != null ? cam.ScreenPointToRay(screenPoint) : new Ray(new Vector3(screenPoint.x, screenPoint.y, -100f), Vector3.forward);
            var normal = rect.rotation * Vector3.back;
            float denom = Vector3.Dot(ray.direction, normal);
            if (Mathf.Abs(denom) < 1e-6f) return false;
            float distance = Vector3.Dot(rect.position - ray.origin, normal) / denom;
            if (distance < 0f) return false;
            worldPoint = ray.GetPoint(distance);
            return true;
        }

        static Camera CameraFor(Transform t)
        {
            return t.GetComponentInParent<Canvas>() == null ? Camera.main : null;
        }

        internal static Vector2 ScreenPoint(Transform t) { return WorldToScreenPoint(CameraFor(t), t.position); }

        // The screen-space bounds of a RectTransform's rect.
        internal static Rect ScreenRect(RectTransform rt)
        {
            if (rt == null) return Rect.zero;
            var cam = CameraFor(rt);
            var r = rt.rect;
            var a = WorldToScreenPoint(cam, rt.TransformPoint(new Vector3(r.xMin, r.yMin, 0f)));
            var b = WorldToScreenPoint(cam, rt.TransformPoint(new Vector3(r.xMax, r.yMax, 0f)));
            return Rect.MinMaxRect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas)), DisallowMultipleComponent]
    public class CanvasScaler : EventSystems.UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize = 0, ScaleWithScreenSize = 1 }

        ScaleMode m_UiScaleMode;
        Vector2 m_ReferenceResolution = new Vector2(800f, 600f);
        float m_MatchWidthOrHeight;

        public ScaleMode uiScaleMode { get { return m_UiScaleMode; } set { m_UiScaleMode = value; Redrive(); } }
        public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; Redrive(); } }
        public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; Redrive(); } }

        void Redrive() { var c = GetComponent<Canvas>(); if (c != null) c.Drive(); }

        // Unity's "match width or height" blend: a log-space lerp of the width and height ratios.
        internal float ScaleFactor()
        {
            if (m_UiScaleMode != ScaleMode.ScaleWithScreenSize) return 1f;
            if (m_ReferenceResolution.x <= 0f || m_ReferenceResolution.y <= 0f || Screen.width <= 0 || Screen.height <= 0) return 1f;
            float w = Mathf.Log(Screen.width / m_ReferenceResolution.x, 2f);
            float h = Mathf.Log(Screen.height / m_ReferenceResolution.y, 2f);
            return Mathf.Pow(2f, Mathf.Lerp(w, h, m_MatchWidthOrHeight));
        }
    }

    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : EventSystems.UIBehaviour { }
}
