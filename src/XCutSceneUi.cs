/*
 * Plays one of three full-screen transitions and reports its end through a callback. enter fades a
 * cover image out, out_circle shrinks a circle onto a world target in two steps before a mask
 * fades in, and out_fade_black fades a black image in. Awake opens an alpha loading overlay, and
 * Start hides all three backgrounds, shows the chosen one and keeps the object alive across scene
 * loads. Reaching the end only calls cb; the owner must call Close to close the overlay and
 * destroy the object.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class XCutSceneUi : MonoBehaviour {
    [Header("入场 淡出时长")]
    float enterani_dt = 1f;
    [Header("出场 淡入变黑时长")]
    float out_fade_black_dt = 1f;
    [Header("出场 黑屏淡入&第一次缩圈 时长")]
    float out_bg_dt = 0.45f;
    [Header("出场 黑屏淡入完 停留时长")]
    float out_bg_stop_dt = 0.3f;
    [Header("出场 第二次缩圈时长")]
    float out_small_suanquan_dt = 0.3f;
    [Header("出场 第二次开始缩圈之后 圆遮罩等待显示时长")]
    float show_mask_dt = 0.1f;

    [Header("出场 第一次缩圈大小")]
    float out_big_scale = 0.7f;
    [Header("出场 第二次缩圈大小")]
    float out_small_scale = 0.36f;

    int uitype;
    Transform target_trans;
    public const int enter = 0;
    public const int out_circle = 1;
    public const int out_fade_black = 2;

    /// <summary>
    /// Open assigns type, target and callback only after AddComponent returns, so they are read in
    /// Start rather than Awake. target_trans must be set for out_circle, which reads its position.
    /// </summary>
    public static XCutSceneUi Open(int type, Transform target_trans = null, System.Action cb = null) {
        XCutSceneUi ui = XTools.Clone("XUIs/cut_scene_ui").AddComponent<XCutSceneUi>();
        ui.uitype = type;
        ui.target_trans = target_trans;
        ui.cb = cb;
        return ui;
    }
    CutSceneUi ui;
    System.Action cb;

    XLoadingUiBase loading;

    void Awake()
    {
        loading = XLoadingUiAlpha.Open(0, false);
        loading.flag = "XCutSceneUi";
    }

    void Start() {
        InitUi();
        ShowAni();
        DontDestroyOnLoad(gameObject);
    }
    void InitUi() {
        ui = GetComponent<CutSceneUi>();
        ui.enter_bg.SetActive(false);
        ui.out_circle_bg.SetActive(false);
        ui.out_fade_black_bg.SetActive(false);
    }
    void ShowAni() {
        switch (uitype) {
            case enter:
                ShowEnter();
                break;
            case out_circle:
                ShowOutCircle();
                break;
            case out_fade_black:
                ShowOutFadeBlack();
                break;
            default:
                break;
        }
    }
    void Update() {
    }

    void ShowOutCircle() {
        Vector3 uipos = XTools.Get3DToUIPos(ui.circle_img.gameObject, target_trans.position);
        ui.circle_img.position = uipos;

        ui.out_circle_bg.SetActive(true);
        ui.out_circle_img.color = new Color(ui.out_circle_img.color.r, ui.out_circle_img.color.g, ui.out_circle_img.color.b, 0);
        // Every tween here uses SetUpdate(true), so it advances on unscaled time and still plays
        // when the time scale is zero.
        DOTweenModuleUI.DOFade(ui.out_circle_img, 1, out_bg_dt).SetUpdate(true);
        ui.circle_img.DOScale(out_big_scale, out_bg_dt).SetUpdate(true).OnComplete(() => {
           
            this.Later(() => {
                // With the default timings, the circle reaches 0.7 at 0.45 s and holds until 0.75
                // s, then shrinks to 0.36 by 1.05 s. The mask starts at 0.85 s and fades for 0.3 -
                // 0.1 = 0.2 s, so it finishes with the shrink and then calls Back.
                float mask_dt = out_small_suanquan_dt - show_mask_dt;

                this.Later(() => {
                    ui.circle_mask.DOFade(1, mask_dt).SetUpdate(true).OnComplete(() => {
                        Back();
                    });
                }, show_mask_dt, true);

                ui.circle_img.DOScale(out_small_scale, out_small_suanquan_dt).SetUpdate(true);

            }, out_bg_stop_dt, true);
           
        });
    }

    void ShowOutFadeBlack() {
        ui.out_fade_black_img.color = new Color(ui.out_fade_black_img.color.r, ui.out_fade_black_img.color.g, ui.out_fade_black_img.color.b, 0);
        ui.out_fade_black_bg.SetActive(true);
        DOTweenModuleUI.DOFade(ui.out_fade_black_img, 1, out_fade_black_dt).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() => {
            Back();
        });
    }

    void ShowEnter() {
        ui.enter_bg.SetActive(true);
        this.Later(() => {

            ui.enter_img.DOFade(0, enterani_dt).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() => {
                Back();
            });
        }, 0.1f, true);
    }

    void Back() {
        if (cb != null) {
            cb.Invoke();
        }
    }

    public void Close() {
        if(loading!=null)
            loading.Close();
        Destroy(gameObject);
    }
}
