using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Floating "+N" award that pops up from a UI element (the button that earned it), rises and
/// fades out, then removes itself. kind picks the icon: money or exp.
/// </summary>
public class XPaoAwardUi : MonoBehaviour {
    // Rise in UI units, its time, and the fade over the end of the rise.
    const float k_up = 120f;
    const float k_t = 1f;
    const float k_fade_t = 0.4f;

    string kind;
    long amount;
    Vector3 startpos;

    public static void Open(string kind, long amount, Transform from) {
        XPaoAwardUi ui = XTools.Clone("XUIs/fight/pao_award_ui").AddComponent<XPaoAwardUi>();
        ui.kind = kind;
        ui.amount = amount;
        // Taken now: the element may move or go before the popup starts.
        ui.startpos = from.position;
    }

    PaoAwardUi ui;

    void Start() {
        InitUi();
        PlayEff();
    }

    void InitUi() {
        ui = GetComponent<PaoAwardUi>();
        bool ismoney = kind != "exp";
        ui.money.SetActive(ismoney);
        ui.exp.SetActive(!ismoney);
        string str = "+" + XTools.LongToUnit(amount, 2);
        XTools.SetText(ismoney ? ui.moneyText : ui.expText, str);
        ui.canvasGroup.alpha = 1;
        // Both sit on overlay canvases, so the element's world position is the popup's too.
        ui.box.position = startpos;
    }

    /// <summary>
    /// Unscaled, so the popup finishes even while the game is slowed or paused.
    /// </summary>
    void PlayEff() {
        ui.box.DOLocalMoveY(ui.box.localPosition.y + k_up, k_t).SetEase(Ease.OutQuart).SetUpdate(true).OnComplete(() => {
            Destroy(gameObject);
        });
        this.Later(() => {
            DOTween.To(() => ui.canvasGroup.alpha, a => { ui.canvasGroup.alpha = a; }, 0f, k_fade_t).SetUpdate(true);
        }, k_t - k_fade_t, true);
    }
}
