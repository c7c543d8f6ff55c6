/*
 * Pauses the game with a yes/no revive prompt that shows either the car picture or the timer
 * picture by type and counts 20 seconds down. Timing out counts as No. Either answer runs its
 * callback before Close restores game speed 1 and destroys the prompt.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class XReviveUi : MonoBehaviour {
    public const string timer = "timer";
    public const string car = "car";

    const float cd_time = 20f;

    System.Action yes_cb;
    System.Action no_cb;
    string type;
    public static void Open(string type = "car", System.Action yes_cb = null, System.Action no_cb = null) {
        XReviveUi ui = XTools.Clone("XUIs/fight/revive_ui").AddComponent<XReviveUi>();
        ui.yes_cb = yes_cb;
        ui.no_cb = no_cb;
        ui.type = type;
        XUpdate.GameSpeed(0);
    }


    ReviveUi ui;
    void Start() {
        curTime = cd_time;
        iscd = true;
        InitUi();
        ShowDesc();
    }

    void InitUi() {
        ui = GetComponent<ReviveUi>();

        XTouch.OnClick(ui.yes_btn, OnClickYes);
        XTouch.OnClick(ui.no_btn, OnClickNo);

        ui.num_ani.enabled = true;
        ui.num_ani.Play("idle");
    }
    void ShowDesc() {
        // Any type other than timer or car hides both pictures.
        bool istimer = type == timer;
        bool iscar = type == car;

        ui.car_go.SetActive(iscar);
        ui.timer_go.SetActive(istimer);
    }

    float curTime;
    bool iscd;
    void Update() {
        if (!iscd) {
            return;
        }
        // Unscaled time keeps the countdown running while Open holds game speed at 0. The bar
        // shows curTime / 20, for example 0.5 with ten seconds left.
        curTime -= Time.unscaledDeltaTime;
        if (curTime <= 0) {
            OnClickNo();
        }
        var time = ((int)curTime).ToString();
        XTools.SetText(ui.timer_text, time);

        float value = curTime / cd_time;
        if(value != ui.timer_slider.fillAmount) {
            ui.timer_slider.fillAmount = value;
        }
    }

 
    bool isplay;

    /// <summary>
    /// Yes also closes the prompt and restores game speed, so the countdown can no longer call
    /// no_cb.
    /// </summary>
    void OnClickYes() {
        if(yes_cb != null) {
            yes_cb();
        }
        Close();
    }
    void OnClickNo() {
        if (no_cb != null) {
            no_cb();
        }
        Close();
    }
    void Close() {
        XUpdate.GameSpeed(1);
        Destroy(gameObject);
    }
}
