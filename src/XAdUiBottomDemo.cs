/*
 * Builds a bottom banner at runtime on its own overlay canvas. Open creates a GameObject and adds
 * this component. Its Awake sets up the canvas and scaler, a full-area background with
 * XFitSafeArea, a black button bar anchored to the bottom centre, and a bold white label on that
 * bar. Awake's order matters: ShowBGImage stores the background in textTrans, ShowButton parents
 * the bar under it, and the bar it returns becomes the label's parent. Close destroys the whole
 * object.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class XAdUiBottomDemo : MonoBehaviour
{
    /// <summary>
    /// Set by ShowBGImage and read by ShowButton, so ShowBGImage must run first.
    /// </summary>
    private Transform textTrans;
    /// <summary>
    /// Bar and label height in reference units, shared so the label covers the bar exactly.
    /// </summary>
    private float height = 180;
    private const float k_screen_width = 1080f;
    private Text guanggaoText;

    /// <summary>
    /// 静态开满屏广告
    /// </summary>
    /// <returns></returns>
    public static XAdUiBottomDemo Open()
    {
        GameObject go = new GameObject("XAdUiBottomDemo");
        return go.AddComponent<XAdUiBottomDemo>();
    }

    void Awake()
    {
        // Reuses a Canvas already on the object rather than adding a second one.
        Canvas comp = this.gameObject.GetComponent<Canvas>();
        if (comp == null)
        {
            comp = this.gameObject.AddComponent<Canvas>();
        }

        comp.renderMode = RenderMode.ScreenSpaceOverlay;
        // Sorting order 100 draws this overlay above overlay canvases with lower orders.
        comp.sortingOrder = 100;

        this.SetFit();
        this.ShowBGImage();
        Button button_1 = this.ShowButton();
        this.GuangGaoText(button_1.transform);

    }

    private void SetFit()
    {
        CanvasScaler s = this.gameObject.AddComponent<CanvasScaler>();
        s.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        s.referenceResolution = new Vector2(k_screen_width, k_screen_width);
        // Without a GraphicRaycaster the canvas gets no pointer events, so the button could not be
        // clicked.
        this.gameObject.AddComponent<GraphicRaycaster>();
    }

    void Start()
    {

    }
    //背景区域
    private void ShowBGImage()
    {
        GameObject go = new GameObject("bg");
        go.transform.SetParent(this.transform, false);
        RectTransform rt = go.AddComponent<RectTransform>();

        rt.pivot = new Vector2(0.5f, 0.5f);
        // Anchors stretched from (0,0) to (1,1) with zero offsets fill the whole canvas before
        // XFitSafeArea adjusts it.
        rt.anchorMin = new Vector2(0, 0f);
        rt.anchorMax = new Vector2(1f, 1f);
        rt.offsetMax = new Vector2(0f, 0f);
        rt.offsetMin = new Vector2(0f, 0f);
        go.AddComponent<XFitSafeArea>();
            
        this.textTrans = rt.transform;
    }

    private Button ShowButton()
    {
        GameObject go1 = new GameObject("closeBtn");
        go1.transform.SetParent(this.textTrans, false);
        RectTransform rt1 = go1.AddComponent<RectTransform>();
        // The bar is 1080 by 180 reference units, so it spans the full reference width.
        rt1.sizeDelta = new Vector2(k_screen_width, this.height); ;
        // Pivot and anchors at (0.5, 0) pin the bar's bottom edge to the middle of the
        // background's bottom, so its 180 units extend upward.
        rt1.pivot = new Vector2(0.5f, 0);
        rt1.anchorMin = new Vector2(0.5f, 0);
        rt1.anchorMax = new Vector2(0.5f, 0);
        Button button1 = go1.AddComponent<Button>();
        button1.onClick.AddListener(delegate() {
        });
        go1.AddComponent<Image>().color = new Color(0, 0, 0);

        return button1;
    }

    public void Close()
    {
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// 广告
    /// </summary>
    /// <param name="baba"></param>
    public void GuangGaoText(Transform baba)
    {
        GameObject go_1 = new GameObject("timer_text");
        go_1.transform.SetParent(baba, false);
        RectTransform rt1_1 = go_1.AddComponent<RectTransform>();
        rt1_1.sizeDelta = new Vector2(k_screen_width, this.height); ;
        rt1_1.pivot = new Vector2(0.5f, 0);
        rt1_1.anchorMin = new Vector2(0.5f, 0);
        rt1_1.anchorMax = new Vector2(0.5f, 0);
        this.guanggaoText = go_1.AddComponent<Text>();
        this.guanggaoText.text = "广告条";
        this.guanggaoText.fontSize = 50;
        this.guanggaoText.alignment = TextAnchor.MiddleCenter;
        this.guanggaoText.color = Color.white;
        // Keeps the label from catching raycasts, so clicks on the text reach the button beneath.
        this.guanggaoText.raycastTarget = false;
        Font builtinFont = Resources.GetBuiltinResource<Font>("Arial.ttf");
        // The built-in font is assigned only when found; otherwise the Text keeps its default
        // font.
        if (builtinFont != null)
        {
            this.guanggaoText.font = builtinFont;
        }
        this.guanggaoText.fontStyle = FontStyle.Bold;
    }
}
