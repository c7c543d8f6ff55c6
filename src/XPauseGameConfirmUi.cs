using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 返回确认: asks whether to leave the fight. Confirm calls confirm_cb and leaves: the stage is
/// given up and the chapter's fight is loaded again from its first section. Cancel calls
/// cancel_cb and only closes this panel.
/// </summary>
public class XPauseGameConfirmUi : MonoBehaviour {

    const int k_sort_order = 101;
    const string k_desc = "确定要退出战斗吗？\n本关进度将不会保留";

    System.Action confirm_cb;
    System.Action cancel_cb;
    string desc;

    /// <summary>
    /// A null desc shows the default question.
    /// </summary>
    public static XPauseGameConfirmUi Open(System.Action confirm_cb, System.Action cancel_cb, string desc) {
        XPauseGameConfirmUi ui = XTools.Clone("XUIs/fight/pause_game_confirm_ui").AddComponent<XPauseGameConfirmUi>();
        ui.confirm_cb = confirm_cb;
        ui.cancel_cb = cancel_cb;
        ui.desc = string.IsNullOrEmpty(desc) ? k_desc : desc;
        return ui;
    }

    PauseGameConfirmUi ui;
    bool isclose;

    void Start() {
        ui = GetComponent<PauseGameConfirmUi>();
        GetComponent<Canvas>().sortingOrder = k_sort_order;
        XTools.SetText(ui.desc_text, desc);
        XTouch.OnClick(ui.confirm_btn, OnClickConfirm);
        XTouch.OnClick(ui.cancel_btn, OnClickCancel);
    }

    void OnClickConfirm() {
        if (isclose) {
            return;
        }
        isclose = true;
        if (confirm_cb != null) {
            confirm_cb.Invoke();
        }
        Destroy(gameObject);
        // Game speed 0 keeps the fight frozen through the transition even after the pause panel
        // resumes it; the scene loader sets the speed back to 1 once the new fight is loaded.
        XUpdate.GameSpeed(0);
        XMainGame.instance.ToMain(() => {
            XMainGame.instance.OnEnter();
        }, true);
    }

    void OnClickCancel() {
        if (isclose) {
            return;
        }
        isclose = true;
        if (cancel_cb != null) {
            cancel_cb.Invoke();
        }
        Destroy(gameObject);
    }
}
