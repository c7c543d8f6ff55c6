/*
 * Builds a full-screen reward ad placeholder on its own overlay canvas and reports to the caller
 * whether the reward was earned. The placeholder counts down 30 seconds of unscaled time. Open
 * creates the host object, and Awake builds the whole hierarchy in a fixed order, because the
 * later builders parent to textTrans, which ShowBGImage sets. Update drives the countdown and sets
 * isover at zero; Close then destroys the object and passes true. Closing earlier pauses the
 * countdown through isTips and shows a confirmation popup, whose buttons either resume the
 * countdown or destroy the object and pass false.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class XAdUiRewardDemo : MonoBehaviour
{
    /// <summary>
    /// The callback is assigned after AddComponent returns, and Awake runs inside AddComponent, so
    /// the UI is already built before closeCb is set and Awake must not rely on it.
    /// </summary>
    public static void Open(Action<bool> closeCb = null)
    {
        GameObject sceneObj = new GameObject("XAdUiRewardDemo");
        XAdUiRewardDemo script = sceneObj.AddComponent<XAdUiRewardDemo>();
        script.closeCb = closeCb;
    }

    private string desc = "激励广告";
    private Transform textTrans;
    private Transform popupTrans;
    private const float k_screen_width = 1080f;
    private const float k_screen_height = 1920f;
    /// <summary>
    /// Countdown length in seconds; Awake copies it into dt, which Update decrements.
    /// </summary>
    private float target_dt = 30f;
    private float dt;
    private Button closeBtn;
    private Action<bool> closeCb;
    private Text jiliText;
    /// <summary>
    /// isTips is true while the confirmation popup is open and freezes the countdown; isover
    /// becomes true once the countdown has finished and decides which branch Close takes.
    /// </summary>
    private bool isTips;
    private bool isover=false;
    private Text timerText;
    void Awake()
    {
        Canvas canvas = gameObject.GetComponent<Canvas>();
        if (canvas == null)
        {
            canvas = gameObject.AddComponent<Canvas>();
        }
        canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        // Sort order 20002 draws this canvas above overlay canvases with lower orders, such as the
        // 20001 used by XAdUiScreenDemo.
        canvas.sortingOrder = 20002;
        dt = target_dt;

        // Order matters: children added later draw on top, so the black panel goes first, and
        // ShowBGImage must run before the text, timer, button and popup builders because they all
        // parent to textTrans.
        SetFit();
        ShowPanel();
        ShowBGImage();
        ShowGuanGaoText();
        TimerText();
        ShowButton();
        PopupImg();
    }
    void SetFit()
    {
        // Scales against a 1080x1920 reference so the fixed pixel sizes used below keep their
        // proportions on other screens; the raycaster lets the buttons receive clicks.
        CanvasScaler canvasScaler = gameObject.AddComponent<CanvasScaler>();
        canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        canvasScaler.referenceResolution = new Vector2(k_screen_width, k_screen_height);
        GraphicRaycaster raycaster = gameObject.AddComponent<GraphicRaycaster>();
    }

    void Start()
    {

    }
    void ShowPanel()
    {
        GameObject sceneObj = new GameObject("bg");
        sceneObj.transform.SetParent(transform, false);
        RectTransform rectTransform = sceneObj.AddComponent<RectTransform>();
        rectTransform.pivot = new Vector2(0.5f, 0.5f);
        rectTransform.anchorMin = new Vector2(0f, 0f);
        rectTransform.anchorMax = new Vector2(1f, 1f);
        rectTransform.offsetMax = new Vector2(0f, 0f);
        rectTransform.offsetMin = new Vector2(0f, 0f);

        Image img = sceneObj.AddComponent<Image>();
        img.color = Color.black;
    }
    void ShowBGImage()
    {
        GameObject sceneObj = new GameObject("Panel");
        sceneObj.transform.SetParent(transform, false);
        RectTransform rectTransform = sceneObj.AddComponent<RectTransform>();
        rectTransform.pivot = new Vector2(0.5f, 0.5f);
        rectTransform.anchorMin = new Vector2(0f, 0f);
        rectTransform.anchorMax = new Vector2(1f, 1f);
        rectTransform.offsetMax = new Vector2(0f, 0f);
        rectTransform.offsetMin = new Vector2(0f, 0f);
        sceneObj.AddComponent<XFitSafeArea>();
        // This stretched container is the parent for all further content.
        textTrans = rectTransform.transform;
    }
    public void ShowGuanGaoText()
    {
        GameObject textObj = new GameObject("text");
        textObj.transform.SetParent(textTrans, false);
        RectTransform rectT = textObj.AddComponent<RectTransform>();
        // With the default centered anchors, the 500x200 label sits in the middle of the
        // container.
        rectT.sizeDelta = new Vector2(500, 200);
        jiliText = textObj.AddComponent<Text>();
        jiliText.text = desc;
        jiliText.fontSize = 50;
        jiliText.alignment = TextAnchor.MiddleCenter;
        jiliText.color = Color.white;
        Font builtInFont = Resources.GetBuiltinResource<Font>("Arial.ttf");
        if (builtInFont != null)
        {
            jiliText.font = builtInFont;
        }
        jiliText.fontStyle = FontStyle.Bold;
    }

    private void ShowButton()
    {
        // The close button is a transparent 147x147 hit area pinned to the top-right corner,
        // exactly over the timer text; it is created after the timer, so it lies on top and
        // receives the clicks.
        CreateButton("closeBtn", textTrans, new Vector2(147, 147), new Vector2(1, 1), new Vector2(1, 1), new Vector2(1, 1),
            Close, new Color(0, 0, 0, 0), Vector2.zero);
    }
    
    public void Close()
    {
        // Before the countdown ends, closing does not leave: it pauses the timer, shows the popup
        // and hides the ad label that the popup would cover.
        if (isover)
        {
            // Destroy takes effect at the end of the frame, so the callback after it still runs;
            // it receives true because isover is true here.
            Destroy(this.gameObject);
            closeCb?.Invoke(isover);
        }
        else
        {
            isTips = true;
            popupTrans.gameObject.SetActive(true);
            jiliText.gameObject.SetActive(false);
        }
    }

    public void TimerText()
    {
        GameObject textObj = new GameObject("timer_text");
        textObj.transform.SetParent(textTrans, false);
        RectTransform rectT = textObj.AddComponent<RectTransform>();
        rectT.sizeDelta = new Vector2(147, 147);
        Vector2 pivotpos = new Vector2(1, 1);
        rectT.pivot = pivotpos;
        rectT.anchorMin = new Vector2(1, 1);
        rectT.anchorMax = new Vector2(1, 1);

        timerText = textObj.AddComponent<Text>();
        timerText.text = "";
        timerText.fontSize = 50;
        timerText.alignment = TextAnchor.MiddleCenter;
        timerText.color = Color.white;
        // Clicks must pass through this text to the close button placed over it.
        timerText.raycastTarget = false;
        Font builtInFont = Resources.GetBuiltinResource<Font>("Arial.ttf");
        if (builtInFont != null)
        {
            timerText.font = builtInFont;
        }
        timerText.fontStyle = FontStyle.Bold;
    }

    void Update()
    {
        // While the popup is open, the countdown stands still.
        if (isTips)
        {
            return;
        }
        if (dt > 0)
        {
            // Unscaled time keeps counting when Time.timeScale is 0. The cast truncates, so a dt
            // of 29.7 shows "29 X".
            dt -= Time.unscaledDeltaTime;
            timerText.text = SecFormat((int)dt) + " X";
        }
        else
        {
            // The text check makes this branch do its work only on the first frame after the
            // countdown ends.
            if (timerText.text != "X")
            {
                timerText.text = "X";
                closeBtn.enabled = true;
                isover = true;
            }
        }
    }

    public static string SecFormat(int sec)
    {
        int h = 0;//时
        int s = 0;//分
        int ss = 0;//秒

        // Example: sec = 3725 gives h = 1 and ss = (3725 - 3600) % 60 = 5; below 3600 seconds h is
        // 0 and only ss is formatted.
        h = sec / 3600;
        s = (sec - h * 3600) / 60;
        ss = (sec - h * 3600) % 60;
        string tt = "";

        if (h > 0)
            tt += XTools.str00(h, 2) + ":";

        tt += XTools.str00(ss, 2);
        return tt;
    }

    void PopupImg()
    {
        GameObject sceneObj = new GameObject("PopupImg");
        sceneObj.transform.SetParent(textTrans, false);
        RectTransform rectTransform = sceneObj.AddComponent<RectTransform>();
        // Default anchors are centered, so the 800x700 popup sits in the middle of the container.
        rectTransform.anchoredPosition = new Vector2(0, 0);
        rectTransform.sizeDelta = new Vector2(800, 700);
        Image img = sceneObj.AddComponent<Image>();
        // The image keeps its default color with alpha lowered to 0.25, giving a translucent
        // backdrop.
        Color color = img.color;
        color.a = 0.25f;
        img.color = color;
        popupTrans = rectTransform.transform;
        CreateText("PopupTitle", popupTrans, new Vector2(750, 300), new Vector2(0.5f, 1), new Vector2(0.5f, 1), new Vector2(0.5f, 1),
            "中途停止广告，将会放弃奖励。", 70,
            TextAnchor.MiddleCenter,
            Color.white, false, FontStyle.Bold, new Vector2(0, 0)
            );
        // Each popup button is a transparent hit area followed by a same-sized, non-raycast text
        // at the same anchors and offset. The label therefore draws over the button without
        // blocking its clicks, and the offsets of 20 keep both pairs inside the bottom corners.
        CreateButton("fangqiBtn", popupTrans, new Vector2(350, 150), new Vector2(0, 0), new Vector2(0, 0), new Vector2(0, 0),
            FangQiEvent, new Color(0, 0, 0, 0), new Vector2(20, 20));
        CreateText("fangqiText", popupTrans.transform, new Vector2(350, 150), new Vector2(0, 0), new Vector2(0, 0), new Vector2(0, 0),
            "放弃", 60,
            TextAnchor.MiddleCenter,
            Color.white, false, FontStyle.Bold, new Vector2(20, 20)
            );
        CreateButton("jixuBtn", popupTrans, new Vector2(350, 150), new Vector2(1, 0), new Vector2(1, 0), new Vector2(1, 0),
           JiXuEvent, new Color(0, 0, 0, 0), new Vector2(-20, 20));
        CreateText("jixuText", popupTrans.transform, new Vector2(350, 150), new Vector2(1, 0), new Vector2(1, 0), new Vector2(1, 0),
            "继续", 60,
            TextAnchor.MiddleCenter,
            Color.white, false, FontStyle.Bold, new Vector2(-20, 20)
            );
        // The popup stays hidden until Close is called before the countdown has finished.
        popupTrans.gameObject.SetActive(false);
    }
    void JiXuEvent()
    {
        // Clearing isTips lets Update continue from the remaining dt.
        isTips = false;
        popupTrans.gameObject.SetActive(false);
        jiliText.gameObject.SetActive(true);
    }
    void FangQiEvent()
    {
        // Giving up from the popup reports false, meaning no reward, to the caller.
        Destroy(this.gameObject);
        closeCb?.Invoke(false);
    }
    /// <summary>
    /// Builds a Text child with the given layout. raycastTarget is passed in so that labels laid
    /// over buttons can let clicks through.
    /// </summary>
    void CreateText(string name, Transform parent, Vector2 sizeDelta, Vector2 pivotpos, Vector2 anchorMin, Vector2 anchorMax,
        string text, int fontSize, TextAnchor alignment, Color color, bool raycastTarget, FontStyle fontStyle, Vector2 localPos)
    {
        GameObject textObj1 = new GameObject(name);
        textObj1.transform.SetParent(parent, false);
        RectTransform rectT1 = textObj1.AddComponent<RectTransform>();
        rectT1.sizeDelta = sizeDelta;
        rectT1.localPosition = localPos;
        rectT1.pivot = pivotpos;
        rectT1.anchorMin = anchorMin;
        rectT1.anchorMax = anchorMax;
        Text mark1 = textObj1.AddComponent<Text>();
        mark1.text = text;
        mark1.fontSize = fontSize;
        mark1.alignment = alignment;
        mark1.color = color;
        mark1.raycastTarget = raycastTarget;
        Font builtInFont = Resources.GetBuiltinResource<Font>("Arial.ttf");
        if (builtInFont != null)
        {
            mark1.font = builtInFont;
        }
        mark1.fontStyle = fontStyle;
    }
    /// <summary>
    /// Builds a clickable area whose Image, tinted by color, serves as the click target, and wraps
    /// clickCb in a listener.
    /// </summary>
    Button CreateButton(string name, Transform parent, Vector2 sizeDelta, Vector2 pivotpos, Vector2 anchorMin, Vector2 anchorMax,
        Action clickCb, Color color, Vector2 localpos)
    {
        GameObject backBtnObj = new GameObject(name);
        backBtnObj.transform.SetParent(parent, false);
        RectTransform rectTD = backBtnObj.AddComponent<RectTransform>();
        rectTD.sizeDelta = sizeDelta;
        rectTD.localPosition = localpos;
        rectTD.pivot = pivotpos;
        rectTD.anchorMin = anchorMin;
        rectTD.anchorMax = anchorMax;
        closeBtn = backBtnObj.AddComponent<Button>();// 添加Button组件
        // The lambda tolerates a null clickCb.
        closeBtn.onClick.AddListener(() => { clickCb?.Invoke(); });
        Image img = backBtnObj.AddComponent<Image>();
        img.color = color;
        return closeBtn;
    }
}
