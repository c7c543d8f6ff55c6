using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 结算界面: shows the stage's win or loss, the waves held and the reward already given; closing
/// it calls onClose, which leads into the next fight.
/// </summary>
public class XJieSuanUi : MonoBehaviour {

    bool isAtkWin;
    string rewardStr;
    int chapter;
    int stage;
    int section;
    System.Action onClose;

    /// <summary>
    /// section is the last section won: on a loss it is one below the section that was lost.
    /// rewardStr is the stage reward string ("金钱,,,100|经验,,,50"), only shown here.
    /// </summary>
    public static void Open(bool isAtkWin, string rewardStr, int chapter, int stage, int section, System.Action onClose) {
        XJieSuanUi ui = XTools.Clone("XUIs/fight/jiesuan_ui").AddComponent<XJieSuanUi>();
        ui.isAtkWin = isAtkWin;
        ui.rewardStr = rewardStr;
        ui.chapter = chapter;
        ui.stage = stage;
        ui.section = section;
        ui.onClose = onClose;
    }

    JieSuanUi ui;
    bool isclose;

    void Start() {
        InitUi();
        ShowResult();
    }

    void InitUi() {
        ui = GetComponent<JieSuanUi>();
        XTouch.OnClick(ui.close_btn, OnClickClose);
    }

    void ShowResult() {
        ui.win_go.SetActive(isAtkWin);
        ui.lose_go.SetActive(!isAtkWin);
        XTools.SetText(ui.stage_text, string.Format("第{0}章 第{1}关  守住{2}波", chapter, stage, Mathf.Max(section, 0)));
        XTools.SetText(ui.reward_text, RewardDesc(rewardStr));
    }

    /// <summary>
    /// One line per reward, "金钱 +100": the type is the 1st field and the amount the 4th, as
    /// XPlayerController reads them. Malformed entries are left out.
    /// </summary>
    static string RewardDesc(string rewards) {
        var sb = new StringBuilder();
        if (!string.IsNullOrEmpty(rewards)) {
            List<string> allReward = XStrAry.Read(rewards, "|");
            foreach (var oneReward in allReward) {
                List<string> reward = XStrAry.Read(oneReward, ",");
                if (reward.Count != 4) {
                    continue;
                }
                if (sb.Length > 0) {
                    sb.Append("\n");
                }
                sb.Append(reward[0]).Append(" +").Append(reward[3]);
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// A second click before the screen is gone does nothing, so onClose runs once.
    /// </summary>
    void OnClickClose() {
        if (isclose) {
            return;
        }
        isclose = true;
        Destroy(gameObject);
        if (onClose != null) {
            onClose.Invoke();
        }
    }
}
