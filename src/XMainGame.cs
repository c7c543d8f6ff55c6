/*
 * XMainGame is a lazily created singleton obtained through XInstance. Begin stores the FPS, GM and
 * SDK flags and applies the saved sound settings. ToMain loads the current chapter's scene, either
 * directly or wrapped in fade cut-scenes. After loading it adds XGame to the scene's XGameMono.
 * After a delay it runs the caller's callback, closes the loading UI and restarts the resolution
 * check. OnEnter marks combat as started, resets the section and starts XGame and the fight UI.
 */
using UnityEngine;

public class XMainGame : MonoBehaviour
{
	private static XMainGame instance_;

	public static XMainGame instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = XInstance.getInstance<XMainGame>("XMainGame", true);
			}
			return instance_;
		}
	}

	private FPSCounter FPS = null;
	private bool isshow_fps = false;

	[HideInInspector]
	public bool isGM = false;

	[HideInInspector]
	public bool isEnter = false; // 是否开始战斗.

	[HideInInspector]
	public bool is_enable_sdk = true;

	void Start() {
		
	}

	void Update() {
		// The search repeats every frame until a counter exists; showFPS is applied only at that
		// moment, so a later Begin does not change it.
		if (FPS == null) {
			if (FindObjectOfType<FPSCounter> ()) {
				FPS = FindObjectOfType<FPSCounter> ();
				FPS.showFPS = isshow_fps;
			}
		}
	}

	public void Begin(bool isshow_fps, bool isGM, bool is_enable_sdk) {
		this.isshow_fps = isshow_fps;
		this.isGM = isGM;
		this.is_enable_sdk = is_enable_sdk;
		
		SetSound();
	}

	// 设置声音相关的设置.
	private void SetSound() {
		// ban is 0 when background music is enabled and 1 otherwise.
		XMusic.ban = XSettingSave.GetBGMPlay() ? 0 : 1;

		bool play = XSettingSave.GetSoundPlay();
		XSound.OnOff(play);
		XSound.PauseAllSound(!play);
		XSettingSave.SetSoundPlay(play);
	}

	public void ToMain(System.Action load_cb = null, bool isCut = true) {
		XSetResolution.StopCheck();
		// The player's current chapter selects the scene; player chapter data must already exist.
		XPlayerChapter pc = XDataMgr.instance.GetPlayerChapter();
		SChapterTable sc = XStaticMgr.instance.GetChapterTable(pc.chapter);
		string scene = sc.scene;

		XLoadingUiBase uiSmall = XLoadingUiAlpha.Open(0, false);
		System.Action func = () => {
			XGameMono gm = FindObjectOfType<XGameMono>();
			gm.gameObject.AddComponent<XGame>();
		};
		System.Action func2 = () => {
			if (load_cb != null) load_cb();
			if (uiSmall != null) uiSmall.Close();
			// With k_later_ui_time at 1, the resolution check restarts 0.6 seconds after func2
			// runs.
			XLater.Do(()=> {
				XSetResolution.StartCheck();
			}, XMainGame.k_later_ui_time - 0.4f, true);
		};

		if (!isCut) {
			XSceneLoader.Load(scene, () => {
				func();
				// Without a cut-scene, the callback and loading close run 1 second after the scene
				// loads.
				XInstance.StartInvokeAfter(() => { func2(); }, XMainGame.k_later_ui_time, false);
			});

		} else {
			XCutSceneUi cut = null;
			cut = XCutSceneUi.Open(XCutSceneUi.out_fade_black, null, () => {
				XSceneLoader.Load(scene, () => {
					func();
					if (cut != null) {
						cut.Close();
					}

					// The fade-out cut-scene is closed first, then an enter cut-scene opens and
					// closes itself when it completes.
					cut = XCutSceneUi.Open(XCutSceneUi.enter, null,  () => {
						if (cut != null) cut.Close();
					} );

					// With a cut-scene, func2 runs 0.67 seconds after load instead of 1 second.
					XLater.Do(() => {
						func2();
					}, XMainGame.k_later_ui_time - 0.33f, false);
				});
			});
		}

	}

	public void OnEnter() {
		isEnter = true;

		XChapterController.actionResetSection();

		XGame.instance.RealStart();
		XMainFightUi.Open();
	}

	public string GetNetworkType() {
		switch (Application.internetReachability) {
		case NetworkReachability.NotReachable: {
				return "not_reachable";
			}
		case NetworkReachability.ReachableViaCarrierDataNetwork: {
				return "4g/5g";
			}
		case NetworkReachability.ReachableViaLocalAreaNetwork: {
				return "wifi";
			}
		}
		// Any reachability value not listed above yields an empty string.
		return "";
	}

    public const float k_later_ui_time = 1f;
}
