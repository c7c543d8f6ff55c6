/*
 * Counts down five seconds of scaled game time on a label and a draining bar, then calls the
 * callback and destroys itself. If the game is over or ending first, Close destroys it without
 * calling back.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class XPlayerReviveUi : MonoBehaviour {

    const float over_time = 5f;

    System.Action overCB;
    public static void Open(System.Action overCB = null) {
        XPlayerReviveUi ui = XTools.Clone("XUIs/fight/player_revive_ui").AddComponent<XPlayerReviveUi>();
        ui.overCB = overCB;
    }


    PlayerReviveUi ui;

    void Start() {
        ui = GetComponent<PlayerReviveUi>();
        curTime = over_time;
        ui.ani.Play("revive_ui_timer_go");
    }
    float curTime;
    void Update() {
        if (XGame.instance.isOverOrIng) {
            Close();
            return;
        }
        curTime -= Time.deltaTime;
        // Destroy takes effect at the end of the frame, so the label and bar still update in this
        // frame; 4.9 s left shows "4".
        if (curTime <= 0) {
            Over();
        }
   
        var time = ((int)curTime).ToString();
        XTools.SetText(ui.time, time);

        float value = curTime / over_time;
        ui.slider.fillAmount = value;
    }

    void Over() {
        if (overCB != null) {
            overCB.Invoke();
        }
        Destroy(gameObject);
    }

    public void Close() {
        overCB = null;
        Destroy(gameObject);
    }
}
