/*
 * A loading overlay opens when the dialog wakes. The dialog then plays a 0.3-second scale-in from
 * zero, or waits at least 0.1 seconds when the animation is off. After that it reports itself to
 * XDialogMgr as open and closes the overlay. OnDestroy undoes whatever is still pending: it kills
 * the tween, closes the overlay, reports the dialog off and unloads unused assets.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class XDialog : MonoBehaviour {
	[Header("Dialog名称 方便管理")]
	public string dialog_name = "";

	[Header("是否适用打开时的动画")]
	public bool need_open_anim = true;

	[Header("无动画时的加载时间")]
	public float no_anim_loading_time = 0;

	[Header("是否计入打开的dialog的数")]
	public bool need_count = true;

	private Tween tween;
	// Use this for initialization

	XLoadingUiBase loadAlpha;
	void Awake()
	{
		// Awake forces this to true and overrides the Inspector value, so code that wants it false
		// must set it after Awake.
		need_count = true;
		// This overlay stays open until OnAnimOver or OnDestroy closes it.
		loadAlpha = XLoadingUiAlpha.Open(0, false);
		loadAlpha.flag = "XDialog";
	}
	void Start () {
		if (need_open_anim) {
			OpenAnim ();
		} else {
			// A zero or negative no_anim_loading_time still waits 0.1 seconds.
			float loading_time = Mathf.Max (no_anim_loading_time, 0.1f);

			this.Later (() => {
				OnAnimOver ();
			}, loading_time);
		}
	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnDestroy(){
		if (tween != null) {
			tween.Kill ();
		}
		if (loadAlpha != null) {
			loadAlpha.Close ();
			loadAlpha = null;
		}

		if (need_count) {
			XDialogMgr.Instance.OnDialogOff (this);
		}
		Resources.UnloadUnusedAssets();

	}

	void OpenAnim(){
		transform.localScale = Vector3.zero;
		// SetUpdate(true) runs the tween on unscaled time, so it finishes even while
		// Time.timeScale is 0.
		tween = transform.DOScale (Vector3.one, 0.3f).SetEase(Ease.OutBack).SetUpdate(true).OnComplete (() => {
			tween = null;
			OnAnimOver ();
		});
	}

	void OnAnimOver(){
		if (need_count) {
			XDialogMgr.Instance.OnDialogOn (this);
		}
		if (loadAlpha != null) {
			loadAlpha.Close ();
			loadAlpha = null;
		}
	}
}
