/*
 * Draws a Text at a larger font size and shrinks its transform by the same factor, so it keeps the
 * same visual size with more detail. Example: scale 4 turns font 20 into 80, divides localScale by
 * 4 and multiplies sizeDelta and the outline distance by 4. This runs once, at Start, and only
 * when scale > 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class XTextSetResolution : MonoBehaviour
{
    public float scale = 4f;
    private Text text;
    private RectTransform rt;
    private Outline outline;

    void Awake()
    {
        text = GetComponent<Text>();
        rt = GetComponent<RectTransform>();
        outline = GetComponent<Outline>();
    }

    void Start()
    {
        if (text == null || rt == null)
            return;
        if (scale <= 1)
            return;
        text.fontSize = Mathf.Max(Mathf.RoundToInt(text.fontSize * scale), 1);
        transform.localScale /= scale;
        rt.sizeDelta *= scale;
        if (outline != null ) outline.effectDistance *= scale;
    }
}
