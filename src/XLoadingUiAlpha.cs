using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen layer that swallows input while something loads or animates; alpha is how dark it
/// is (0 = invisible). With isShowIcon the loading icon appears if the wait passes k_icon_dt.
/// </summary>
public class XLoadingUiAlpha : XLoadingUiBase
{
    const int k_sort_order = 16000;
    const float k_icon_dt = 1f;

    float alpha;
    bool isShowIcon;
    float openTime;
    LoadingUiAlpha ui;

    public static XLoadingUiBase Open(float alpha, bool isShowIcon = true)
    {
        XLoadingUiAlpha ui = XTools.Clone("XUIs/loading_ui_alpha").AddComponent<XLoadingUiAlpha>();
        ui.alpha = alpha;
        ui.isShowIcon = isShowIcon;
        ui.InitUi();
        return ui;
    }

    /// <summary>
    /// Runs in Open rather than Start, so the layer blocks from the frame it is opened.
    /// </summary>
    void InitUi()
    {
        ui = GetComponent<LoadingUiAlpha>();
        GetComponent<Canvas>().sortingOrder = k_sort_order;
        ui.bg.color = new Color(0, 0, 0, alpha);
        ui.icon.SetActive(false);
        // Unscaled, because loads often run while game speed is 0.
        openTime = Time.unscaledTime;
    }

    void Update()
    {
        if (isShowIcon && !ui.icon.activeSelf && Time.unscaledTime - openTime >= k_icon_dt)
        {
            ui.icon.SetActive(true);
        }
    }
}
