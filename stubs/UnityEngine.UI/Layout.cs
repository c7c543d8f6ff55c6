// Stand-in for UnityEngine.UI's layout (no Unity here): layout groups hold their settings; ContentSizeFitter sizes its RectTransform to the preferred size each LateUpdate, as Unity's layout pass before drawing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [DisallowMultipleComponent, RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour { }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public Vector2 spacing { get; set; }
        public Constraint constraint { get; set; }
        public int constraintCount { get; set; } = 2;
    }

    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour
    {
        public float preferredWidth { get; set; } = -1f;
        public float preferredHeight { get; set; } = -1f;
    }

    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained = 0, MinSize = 1, PreferredSize = 2 }

        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }

        void LateUpdate() { SetLayout(); }

        internal void SetLayout()
        {
            var rt = transform as RectTransform;
            if (rt == null || !enabled) return;
            if (horizontalFit == FitMode.PreferredSize)
                rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, LayoutUtility.GetPreferredWidth(rt));
            if (verticalFit == FitMode.PreferredSize)
                rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, LayoutUtility.GetPreferredHeight(rt));
        }
    }

    public static class LayoutUtility
    {
        public static float GetPreferredWidth(RectTransform rect) { return GetPreferred(rect, 0); }
        public static float GetPreferredHeight(RectTransform rect) { return GetPreferred(rect, 1); }

        // As Unity: a LayoutElement's value (priority 1) wins over a Text's (priority 0); none gives 0.
        static float GetPreferred(RectTransform rect, int axis)
        {
            if (rect == null) return 0f;
            float best = 0f;
            int priority = int.MinValue;
            foreach (var c in rect.GetComponents<Component>())
            {
                float v; int p;
                if (c is LayoutElement e && e.enabled) { v = axis == 0 ? e.preferredWidth : e.preferredHeight; p = 1; }
                else if (c is Text t && t.enabled) { v = axis == 0 ? t.preferredWidth : t.preferredHeight; p = 0; }
                else continue;
                if (v < 0f || p < priority) continue;
                best = p > priority ? v : Mathf.Max(best, v);
                priority = p;
            }
            return best;
        }
    }
}
