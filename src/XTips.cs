/*
 * Shows a short floating message on its own screen-space overlay canvas. The canvas survives scene
 * loads and is destroyed after the message rises for k_t seconds. The static c_s list tracks live
 * canvases; each new tip lowers their sorting order by one, so the newest starts at 16959 and
 * draws on top. The motion and fade run on unscaled time, so they keep going while timeScale is
 * zero.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

class XTips
{
    const float k_screen_width = 1080;
    const float k_screen_height = 1920;
    const int k_sort_order = 16959;
    const int k_font_size = 40;
    const float k_circle_r = 20;
    const float k_minWidth = 360;

    static List<Canvas> c_s = new List<Canvas>();

    const float k_y = 360;
    const float k_y_up = 450;
    const float k_t = 1.33f;

    public static void Tip(string str)
    {
        foreach (var item in c_s)
        {
            item.sortingOrder--;
        }
        bool isPortrait = Screen.width < Screen.height;
        var go = new GameObject();
        go.name = "XTips";
        GameObject.DontDestroyOnLoad(go);
        var c = go.AddComponent<Canvas>();
        c.renderMode = RenderMode.ScreenSpaceOverlay;
        c.sortingOrder = k_sort_order;
        var s = go.AddComponent<CanvasScaler>();
        s.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        s.referenceResolution = new Vector2(k_screen_width, k_screen_width);
        // Matching uses width in portrait and height in landscape, against a 1080x1080 reference.
        s.matchWidthOrHeight = isPortrait ? 0 : 1;
        c_s.Add(c);

        float y = k_y;
        float y_up = k_y_up;
        if (!isPortrait)
        {
            // In landscape the start and end heights shrink, for example 360 to 202.5 and 450 to
            // 253.125.
            y *= .5625f;
            y_up *= .5625f;
        }


        var go2 = new GameObject();
        go2.name = "XTipsView";
        var view = go2.AddComponent<XTipsView>();
        view.fontSize = k_font_size;
        view.circle_r = k_circle_r;
        view.minWidth = k_minWidth;
        view.str = str;
        go2.transform.SetParent(go.transform, false);
        go2.transform.localPosition = new Vector3(0, y, 0);
        go2.transform.localScale = new Vector3(0, 1, 1);
        XInstance.StartInvokeAfter(() =>
        {
            go2.transform.localScale = Vector3.one;
        }, .02f);

        go2.transform.DOLocalMoveY(y_up, k_t).SetEase(Ease.InSine).SetUpdate(true).onComplete = delegate
        {
            // The canvas leaves the list before its delayed destroy, so later tips no longer
            // change its sorting order.
            if (c_s.Contains(c)) c_s.Remove(c);
            XInstance.StartInvokeAfter(() =>
            {
                GameObject.Destroy(go);
            }, .02f);
        };

        XInstance.StartInvokeAfter(() =>
        {
            DOTween.To(() => view.alpha, alpha => { view.alpha = alpha; }, 0f, .3325f).SetUpdate(true);
        }, k_t - .3325f);
    }
}
