using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 暂停界面: the fight is paused (XUpdate.Pause) for as long as the panel exists, whoever
/// destroys it. Continue closes it; leave only calls back_cb and leaves the panel open, so the
/// caller can ask for confirmation first and destroy the returned object when leaving.
/// </summary>
public class XPauseGameUi : MonoBehaviour {

    const int k_sort_order = 100;

    System.Action back_cb;
    System.Action continue_cb;
    System.Action close_cb;

    /// <summary>
    /// continue_cb runs on the continue button; close_cb whenever the panel goes away.
    /// </summary>
    public static GameObject Open(System.Action back_cb, System.Action continue_cb, System.Action close_cb) {
        GameObject go = XTools.Clone("XUIs/fight/pause_game_ui");
        XPauseGameUi ui = go.AddComponent<XPauseGameUi>();
        ui.back_cb = back_cb;
        ui.continue_cb = continue_cb;
        ui.close_cb = close_cb;
        XUpdate.Pause();
        return go;
    }

    PauseGameUi ui;

    void Start() {
        ui = GetComponent<PauseGameUi>();
        GetComponent<Canvas>().sortingOrder = k_sort_order;
        XTouch.OnClick(ui.continue_btn, OnClickContinue);
        XTouch.OnClick(ui.back_btn, OnClickBack);
    }

    void OnClickContinue() {
        if (continue_cb != null) {
            continue_cb.Invoke();
        }
        Destroy(gameObject);
    }

    void OnClickBack() {
        if (back_cb != null) {
            back_cb.Invoke();
        }
    }

    void OnDestroy() {
        XUpdate.Resume();
        if (close_cb != null) {
            close_cb.Invoke();
        }
    }
}
