/*
 * Shows a loading bar that eases to 66% in one second and then creeps toward 99% over ten, with a
 * percentage label and a status line fed by event 202301. Close only sets a flag; the next Update
 * finishes the bar and later calls the callback. RealClose must be called separately to
 * unregister, close the alpha overlay and destroy the object.
 */
using UnityEngine;
using DG.Tweening;
using XUIFW;

public class XLoadingUi : MonoBehaviour, IXUIEventHandler
{
    LoadingUi ui;
    float load_dt = 1f;
    float load_full_dt = 10f;
    float load_over_dt = 0.5f;

    float load_min_v = 0.66f;
    float load_max_v = 0.99f;

    float load_full = 1f;

    bool isclose;
    System.Action load_cb;

    XLoadingUiBase alpha;

    public static XLoadingUi Open(){
        return XTools.Clone(XGameConsts.k_loading_ui).AddComponent<XLoadingUi>();
    }
    void Start() {
        InitUi();
        ShowSlider();
        DontDestroyOnLoad(gameObject);

        alpha = XLoadingUiAlpha.Open(0f, false);
        alpha.flag = "XLoadingUi";

        Singelton<XUIMsg>.Instance().AddEventListener(202301, this);
    }
    void InitUi() {
        ui = GetComponent<LoadingUi>();
        ui.shiling_btn.onClick.AddListener(() => { ShowShiLing(true); });
        ui.shiling_back_btn.onClick.AddListener(() => { ShowShiLing(false); });
        ui.slider.fillAmount = 0;
        XTools.SetText(ui.slider_text, "0" + "%");
        XTools.SetText(ui.load_state, "");

    }
    void ShowSlider() {
        ui.slider.DOFillAmount(load_min_v, load_dt).SetEase(Ease.InOutSine).OnComplete(() => {
            ui.slider.DOFillAmount(load_max_v, load_full_dt).SetEase(Ease.InOutSine);
        });
    }

    void ShowShiLing(bool isshow) {
        ui.shiling_bg.SetActive(isshow);
        if (isshow)
        {
            string msg = XSdk.instance.FetchAgeLimitTips();
            Debug.LogWarning("FetchAgeLimitTips " + msg);
            ui.shiling_text.text = msg;
        }
    }

    void Update() {
        RefreshSlider();
    }

    public void Close(System.Action load_cb)
    {
        isclose = true;
        this.load_cb = load_cb;
    }
    public void RealClose() {
        Singelton<XUIMsg>.Instance().RemoveEventListener(202301, this);
        alpha?.Close();
        Destroy(gameObject);
    }

    void RefreshSlider()
    {
        // The cast truncates rather than rounds, so a fill of 0.666 shows 66%.
        int ui_p = (int)(ui.slider.fillAmount * 100);
        XTools.SetText(ui.slider_text, ui_p.ToString() + "%");

        if (isclose)
        {
            // Killing without completing drops the pending stages, so the first stage's OnComplete
            // cannot restart the 99% tween once the fill to 1 begins. Clearing isclose makes this
            // block run once per Close call.
            ui.slider.DOKill(false);
            ui.slider.DOFillAmount(load_full, load_over_dt).SetEase(Ease.InOutSine).OnComplete(() => {
                XLater.Do(() => { if (load_cb != null) { load_cb.Invoke(); } }, 0.2f, false);
            });
            isclose = false;
        }
    }

    void IXUIEventHandler.OnEvent(int type, params object[] data)
    {
        // data[0] is read with as, which yields null for a value that is not a string.
        string msg = data[0] as string;
        XTools.SetText(ui.load_state, msg);
    }
}
