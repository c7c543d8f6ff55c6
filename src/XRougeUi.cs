/*
 * Opens the rouge choice panel with a show count, a select count and a rouge string, setting game
 * speed to 0; the remaining fields hold the panel's selection state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class XRouGeUi : MonoBehaviour {
    public static void Open(int show_num, int select_num, string rougeS_str, int step, System.Action back_cb = null, bool isevent = false) {
        // A zero or negative count, or an empty or null string, skips the panel: back_cb runs at
        // once and game speed is left unchanged.
        if(show_num <= 0 || select_num <= 0 || string.IsNullOrEmpty(rougeS_str)) {
            if (back_cb != null) {
                back_cb.Invoke();
            }
            return;
        }
        XRouGeUi ui = XTools.Clone("XUIs/fight/rouge_ui").AddComponent<XRouGeUi>();
        ui.rouge_show_num = show_num;
        ui.rouge_select_num = select_num;
        ui.rougeS_str = rougeS_str;
        ui.back_cb = back_cb;
        ui.isevent = isevent;
        ui.step = step;
        XUpdate.GameSpeed(0);
    }

    bool allin;
    System.Action back_cb;
    int rouge_show_num;
    int rouge_select_num;
    string rougeS_str;
    bool isevent;
    int step;
    RouGeUi ui;
    XPlayerChapter xchapter;
    List<int> rougeS = new List<int>();
    List<int> all_rougeS = new List<int>();
    List<int> click_rouges = new List<int>();
    List<RouGeItemUi> rouGeItems = new List<RouGeItemUi>();
    List<int> show_rougeIdS = new List<int>();
}
