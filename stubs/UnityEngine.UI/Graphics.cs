// Stand-in for UnityEngine.UI's graphics (no Unity here): Graphic, Image, Text, Mask and Outline hold their values; nothing is drawn.
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [DisallowMultipleComponent, RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }

        // Unity calls this to build the mesh it draws; nothing is drawn here.
        protected virtual void OnPopulateMesh(VertexHelper vh) { }
    }

    // The mesh a graphic would draw; nothing draws it, so nothing is kept.
    public class VertexHelper
    {
        public void Clear() { }
        public void AddVert(Vector3 position, Color32 color, Vector2 uv0) { }
        public void AddTriangle(int idx0, int idx1, int idx2) { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        float m_FillAmount = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class Text : MaskableGraphic
    {
        string m_Text = "";
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }

        // No font here: a full-width (CJK) character is one em wide, any other half an em; a line is one em high.
        float LineWidth(string line)
        {
            float w = 0f;
            foreach (var ch in line) w += ch >= 0x2E80 ? 1f : 0.5f;
            return w * fontSize;
        }

        string[] Lines()
        {
            var s = Regex.Replace(m_Text, "</?(b|i|size|color|material|quad)(=[^>]*)?>", "");
            return s.Replace("\r\n", "\n").Split('\n');
        }

        public virtual float preferredWidth
        {
            get { float w = 0f; foreach (var l in Lines()) w = Mathf.Max(w, LineWidth(l)); return w; }
        }

        // Lines wrap at the rect's width.
        public virtual float preferredHeight
        {
            get
            {
                float width = rectTransform != null ? rectTransform.rect.width : 0f;
                int lines = 0;
                foreach (var l in Lines())
                    lines += width > 0f ? Mathf.Max(1, Mathf.CeilToInt(LineWidth(l) / width)) : 1;
                return lines * fontSize;
            }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Mask : UIBehaviour
    {
        public bool showMaskGraphic { get; set; } = true;
    }

    public class Outline : UIBehaviour
    {
        public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
    }
}
