using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel that floats over one egg building: at level 0 its button hatches a soldier, later it
/// levels that soldier up. Each step is paid with fight money (体力) from XMainFightUi and is
/// refused when the money is short.
/// </summary>
public class XBuildSceneUi : MonoBehaviour {

    // Height above the egg's origin where the panel hangs, in world units.
    const float k_up = 1.8f;

    XBuildObject build;

    /// <summary>
    /// Called from the building's Awake, before its table row, level and side are set, so nothing
    /// of the building is read until Start.
    /// </summary>
    public static void Open(XBuildObject build) {
        XBuildSceneUi ui = XTools.Clone("XUIs/fight/build_scene_ui").AddComponent<XBuildSceneUi>();
        ui.build = build;
    }

    BuildSceneUi ui;

    void Awake() {
        // Shares the world-space UI layer of the hp bars when the scene has one.
        GameObject hp_canvas = GameObject.Find("hp_canvas");
        if (hp_canvas != null) {
            transform.SetParent(hp_canvas.transform, false);
        }
    }

    void Start() {
        ui = GetComponent<BuildSceneUi>();
        XTouch.OnClick(ui.build_btn, OnClickBuild);
        NameBtn();
        Refresh();
    }

    /// <summary>
    /// The button is named after the egg's place in XGame.buildS ("build_btn_1" for the first), so
    /// each of the five eggs can be told apart.
    /// </summary>
    void NameBtn() {
        if (XGame.instance == null) {
            return;
        }
        int index = XGame.instance.buildS.IndexOf(build);
        if (index >= 0) {
            ui.build_btn.gameObject.name = "build_btn_" + (index + 1);
        }
    }

    void LateUpdate() {
        // The panel goes with its egg.
        if (build == null || build.IsDead()) {
            Destroy(gameObject);
            return;
        }
        Vector3 pos = build.transform.position;
        pos.y += k_up;
        transform.position = XTools.Get3DToUIPos(gameObject, pos, null);
        Refresh();
    }

    /// <summary>
    /// Price of the next step: hatching costs the building's tili (SJianZhu), a level-up the tili
    /// of the soldier's next level (SBingZhonglv). -1 when there is no next step: top level, or
    /// the hatched soldier is dead or gone.
    /// </summary>
    int GetCost() {
        if (build.lv == 0) {
            SJianZhuTable jianzhu = XStaticMgr.instance.GetJianZhu(build.sdata.id);
            return jianzhu == null ? -1 : jianzhu.tili;
        }
        XFightObject soldier = build.mySoldier;
        if (soldier == null || soldier.IsDead()) {
            return -1;
        }
        SBingZhonglvTable next = XStaticMgr.instance.GetSBingZhonglvTable(soldier.sdata.id, soldier.lv + 1);
        return next == null ? -1 : next.tili;
    }

    /// <summary>
    /// The button hides when there is no next step.
    /// </summary>
    void Refresh() {
        if (build.sdata == null) {
            return;
        }
        int cost = GetCost();
        int lv = build.lv;
        XTools.SetText(ui.lv_text, lv > 0 ? "Lv." + lv : "");
        if (cost < 0) {
            XTools.SetText(ui.cost_text, lv > 0 ? "满级" : "");
        } else {
            XTools.SetText(ui.cost_text, (lv == 0 ? "孵化 " : "升级 ") + cost);
        }
        ui.build_btn.gameObject.SetActive(cost >= 0);
        // The price turns red while the fight money cannot pay it.
        if (cost >= 0 && XMainFightUi.instance != null) {
            ui.cost_text.color = XMainFightUi.instance.FightMoney >= cost ? Color.white : Color.red;
        }
    }

    /// <summary>
    /// Takes the price first and gives it back if the building refuses the level-up, so money is
    /// only spent on a step that happened.
    /// </summary>
    void OnClickBuild() {
        if (build == null || build.IsDead()) {
            return;
        }
        if (XGame.instance == null || XGame.instance.isOverOrIng || XMainFightUi.instance == null) {
            return;
        }
        int cost = GetCost();
        if (cost < 0) {
            XTips.Tip("已满级");
            return;
        }
        if (XMainFightUi.instance.DrawMoney(cost) < 0) {
            XTips.Tip("体力不足，需要" + cost);
            return;
        }
        if (!build.LevelUp()) {
            XMainFightUi.instance.actionMoney(cost);
            return;
        }
        Refresh();
    }
}
