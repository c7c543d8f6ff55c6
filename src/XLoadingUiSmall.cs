using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small spinning loading icon over a dimmed, input-blocking screen, shown while an ad or a
/// server request is pending. It turns on unscaled time, since those waits pause the game.
/// </summary>
public class XLoadingUiSmall : XLoadingUiBase
{
    const int k_sort_order = 16001;
    const float k_bg_alpha = 0.3f;
    // Degrees per second, clockwise.
    const float k_rot_speed = 360f;

    LoadingUiSmall ui;
    float angle;

    public static XLoadingUiSmall Open()
    {
        XLoadingUiSmall ui = XTools.Clone("XUIs/loading_ui_small").AddComponent<XLoadingUiSmall>();
        ui.InitUi();
        return ui;
    }

    void InitUi()
    {
        ui = GetComponent<LoadingUiSmall>();
        GetComponent<Canvas>().sortingOrder = k_sort_order;
        ui.bg.color = new Color(0, 0, 0, k_bg_alpha);
    }

    void Update()
    {
        angle = (angle - k_rot_speed * Time.unscaledDeltaTime) % 360f;
        ui.icon.localEulerAngles = new Vector3(0, 0, angle);
    }
}
