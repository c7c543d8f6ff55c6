using UnityEngine;

/// <summary>
/// The boot scene's one component: loads the tables and the save, applies the settings, registers
/// the SDK and goes through the loading screen into the chapter's fight.
/// </summary>
public class XLauncher : MonoBehaviour
{
	public bool isShowFps = false;
	public bool isGM = false;
	public bool isEnableSdk = false;

	void Start() {
		Application.targetFrameRate = 60;

		XStaticMgr.instance.Init();
		XSave.instance.Init();
		XPlayer.InitUuid();
		XPlayer.CheckPpVersion();
		if (!XSave.instance.LoadAndCreate(XPlayerController.actionLoad, () => XPlayerController.actionCreate(), XDataMgr.instance.Clear)) {
			// Both stores failed: no fresh data over a broken save, and no fight without data.
			Debug.LogError("XLauncher: the save could not be loaded");
			return;
		}
		XPlayerController.actionOnline();
		XOnApp.RegSave(() => XPlayerController.actionBigSave());

		XMainGame.instance.Begin(isShowFps, isGM, isEnableSdk);
		if (XMainGame.instance.is_enable_sdk) {
			XSdkHelper.Reg(null);
		} else {
			XSdk.instance.Reg<XSdkPlatformDemo>();
			XSdk.instance.Init(null);
		}
		XUnityLogEvent.instance.Init(Application.version, XPlayer.id, XSdk.instance.GetDeviceID());

		XLoadingUi loading = XLoadingUi.Open();
		XMainGame.instance.ToMain(() => {
			loading.Close(() => {
				loading.RealClose();
				XMainGame.instance.OnEnter();
			});
		});
	}
}
