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
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained = 0, PreferredSize = 2 }

        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }

        void LateUpdate()
        {
            var rt = (RectTransform)transform;
            if (horizontalFit == FitMode.PreferredSize)
                rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, LayoutUtility.GetPreferredWidth(rt));
            if (verticalFit == FitMode.PreferredSize)
                rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, LayoutUtility.GetPreferredHeight(rt));
        }
    }

    public static class LayoutUtility
    {
        // The preferred size is the Text's (the only layout element here); none gives 0.
        public static float GetPreferredWidth(RectTransform rect) { var t = rect.GetComponent<Text>(); return t != null ? t.preferredWidth : 0f; }
        public static float GetPreferredHeight(RectTransform rect) { var t = rect.GetComponent<Text>(); return t != null ? t.preferredHeight : 0f; }
    }
}
