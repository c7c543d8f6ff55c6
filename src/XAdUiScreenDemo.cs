/*
 * Shows a full-screen interstitial ad placeholder on its own overlay canvas, with a five-second
 * countdown in the top-right corner that then turns into a close button. Open creates the host
 * object and Awake builds the hierarchy; ShowBGImage must set textTrans before the text, timer and
 * button are parented to it. The close button starts disabled. Update counts dt down in unscaled
 * time and enables the button at zero, after which Close destroys the object and calls the
 * callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class XAdUiScreenDemo : MonoBehaviour
{
    /// <summary>
    /// The callback is assigned after AddComponent, so it is not yet set while Awake builds the UI.
    /// </summary>
    public static void Open(Action closeCb = null)
    {
        GameObject sceneObj = new GameObject("XAdUiScreenDemo");
        XAdUiScreenDemo script = sceneObj.AddComponent<XAdUiScreenDemo>();
        script.closeCb = closeCb;
    }

    private string desc = "插屏广告";
    private Transform textTrans;
    private const float k_screen_width = 1080f;
    /// <summary>
    /// Seconds left before the close button is enabled; Update counts this field down directly.
    /// </summary>
    private float dt = 5f;
    private Button close_btn;
    private Action closeCb;
    private Text timerText;
    void Awake()
    {
        Canvas canvas = gameObject.GetComponent<Canvas>();
        if (canvas == null)
        {
            canvas = gameObject.AddComponent<Canvas>();
        }
        canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        // One below the reward canvas's 20002, so an open reward overlay draws above this one.
        canvas.sortingOrder = 20001;

        // Children added later draw on top, and ShowBGImage must run before the builders that
        // parent to textTrans.
        SetFit();
        ShowPanel();
        ShowBGImage();
        ShowGuanGaoText();
        TimerText();
        ShowButton();
    }
    void SetFit()
    {
        CanvasScaler canvasScaler = gameObject.AddComponent<CanvasScaler>();
        canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        canvasScaler.referenceResolution = new Vector2(k_screen_width, k_screen_width);
        GraphicRaycaster raycaster = gameObject.AddComponent<GraphicRaycaster>();
    }
    void Start()
    {

    }
    void ShowPanel()
    {
        GameObject sceneObj = new GameObject("Panel");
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
        GameObject sceneObj = new GameObject("bg");
        sceneObj.transform.SetParent(transform, false);
        RectTransform rectTransform = sceneObj.AddComponent<RectTransform>();
        rectTransform.pivot = new Vector2(0.5f, 0.5f);
        rectTransform.anchorMin = new Vector2(0f, 0f);
        rectTransform.anchorMax = new Vector2(1f, 1f);
        rectTransform.offsetMax = new Vector2(0f, 0f);
        rectTransform.offsetMin = new Vector2(0f, 0f);
        textTrans = rectTransform.transform;
        sceneObj.AddComponent<XFitSafeArea>();
    }
    public void ShowGuanGaoText()
    {
        GameObject textObj = new GameObject("text");
        textObj.transform.SetParent(textTrans, false);
        RectTransform rectT = textObj.AddComponent<RectTransform>();
        rectT.sizeDelta = new Vector2(500, 200);
        Text jiliText = textObj.AddComponent<Text>();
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
        // Transparent 147x147 hit area in the top-right corner, laid over the timer text created
        // just before it.
        GameObject backBtnObj = new GameObject("closeBtn");
        backBtnObj.transform.SetParent(textTrans, false);
        RectTransform rectTD = backBtnObj.AddComponent<RectTransform>();
        rectTD.sizeDelta = new Vector2(147, 147);
        Vector2 pivotpos = new Vector2(1, 1);
        rectTD.pivot = pivotpos;
        rectTD.anchorMin = new Vector2(1, 1);
        rectTD.anchorMax = new Vector2(1, 1);
        close_btn = backBtnObj.AddComponent<Button>();// 添加Button组件
        close_btn.onClick.AddListener(Close);
        // The disabled Button ignores clicks until Update enables it when the countdown reaches
        // zero.
        close_btn.enabled = false;
        Image img = backBtnObj.AddComponent<Image>();
        img.color = new Color(0, 0, 0, 0);
    }
    
    public void Close()
    {
        // Destroy is deferred to the end of the frame, so the callback still runs afterwards.
        Destroy(this.gameObject);
        closeCb?.Invoke();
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
        timerText.text="";
        timerText.fontSize=50;
        timerText.alignment=TextAnchor.MiddleCenter;
        timerText.color=Color.white;
        // Clicks must pass through this text to the close button over it.
        timerText.raycastTarget=false;
        Font builtInFont = Resources.GetBuiltinResource<Font>("Arial.ttf");
        if (builtInFont != null)
        {
            timerText.font = builtInFont;
        }
        timerText.fontStyle = FontStyle.Bold;
    }

    void Update()
    {
        if (dt>0)
        {
            // Unscaled time ignores Time.timeScale. The cast truncates, so a dt of 4.2 is
            // formatted as 4.
            dt-= Time.unscaledDeltaTime;
            timerText.text = SecFormat((int)dt);
        }
        else
        {
            // The text check makes this block do its work only on the first frame after dt reaches
            // zero.
            if (timerText.text != "X")
            {
                timerText.text = "X";
                close_btn.enabled = true;
            }
        }
    }

    public static string SecFormat(int sec)
    {
        int h = 0;//时
        int s = 0;//分
        int ss = 0;//秒

        // Example: sec = 4 gives h = 0 and ss = 4, so only ss is formatted; the hours part appears
        // only from 3600 seconds up.
        h = sec / 3600;
        s = (sec - h * 3600) / 60;
        ss = (sec - h * 3600) % 60;
        string tt = "";

        if (h > 0)
            tt += XTools.str00(h, 2) + ":";

        tt += XTools.str00(ss, 2);
        return tt;
    }
}
