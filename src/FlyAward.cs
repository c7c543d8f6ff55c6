/*
 * Launches the reward fly-in effect by turning a start and an end position into UI points and
 * passing them, with a fixed set of timing constants, to XFlyAwardUi.Open, which spawns the icons
 * and fires the callbacks. FlyUIToUI starts from a UI object, and Fly3DToUI starts from a world
 * position seen through Camera.main.
 */
using UnityEngine;

public class FlyAward
{
    public const string fly_money = "money";
    public const string fly_diamond = "zuanshi";

    /// <summary>
    /// Number of icons per burst; with interval 0.025 the four icons leave at 0, 0.025, 0.05 and
    /// 0.075 seconds.
    /// </summary>
    const int objnum = 4;
    const float exclosetime = 0;

    const float spread = 50;
    const float interval = 0.025f;
    const float spreadTIme = 0.3f;

    const float flyTime = 0.5f;
    const float flyInterval = 0;

    /// <summary>
    /// Returns silently if either object is null, and both objects must carry a RectTransform. Null
    /// callbacks are allowed because the wrapping lambdas check them before invoking.
    /// </summary>
    public static void FlyUIToUI(string type, GameObject start, GameObject end, System.Action cbOne = null, System.Action cbOver = null) {
        if(start == null || end == null) {
            return;
        }
        RectTransform rt_start = start.GetComponent<RectTransform>();
        RectTransform rt_end = end.GetComponent<RectTransform>();
        var ss = RectTransformUtility.WorldToScreenPoint(null, rt_start.transform.position);
        var se = RectTransformUtility.WorldToScreenPoint(null, rt_end.transform.position);
        var ps = XTools.ScreenPointToUIPoint(rt_start, ss);
        var pe = XTools.ScreenPointToUIPoint(rt_end, se);
        XFlyAwardUi.Open(type, ps, pe, objnum, exclosetime, () => {
            if (cbOne != null) {
                cbOne.Invoke();
            }
        }, () => {
            if (cbOver != null) {
                cbOver.Invoke();
            }
        }, spread, interval, spreadTIme, flyTime, flyInterval);
    }

    public static void Fly3DToUI(string type, Vector3 startPos, GameObject end, System.Action cbOne = null, System.Action cbOver = null) {
        if (end == null) {
            return;
        }
        RectTransform rt_end = end.GetComponent<RectTransform>();
        // The 3D start is projected through Camera.main, and both screen points are then mapped
        // relative to rt_end, the end element.
        var ss = Camera.main.WorldToScreenPoint(startPos);
        var se = RectTransformUtility.WorldToScreenPoint(null, rt_end.transform.position);
        var ps = XTools.ScreenPointToUIPoint(rt_end, ss);
        var pe = XTools.ScreenPointToUIPoint(rt_end, se);
        XFlyAwardUi.Open(type, ps, pe, objnum, exclosetime, () => {
            if (cbOne != null) {
                cbOne.Invoke();
            }
        }, () => {
            if (cbOver != null) {
                cbOver.Invoke();
            }
        }, spread, interval, spreadTIme, flyTime, flyInterval);
    }
}
