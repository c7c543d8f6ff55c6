/*
 * Keeps a single shared, name-keyed registry of open dialogs, which dialogs fill and empty as they
 * open and close so callers can ask whether any or a named one is open.
 */
using System.Collections.Generic;
using UnityEngine;

public class XDialogMgr  {

	static XDialogMgr _instance;

	public static XDialogMgr Instance {
		get {
			if (_instance == null) {
				_instance = new XDialogMgr();
			}

			return _instance;
		}
	}
		
	public void OnDialogOn(XDialog dialog) {
		if (null == dialog) {
			return;
		}

		if (string.IsNullOrEmpty (dialog.dialog_name)) {
			return;
		}

		// A second dialog with an already registered name is logged and ignored, so the first
		// instance stays registered.
		if (dialogs.ContainsKey (dialog.dialog_name)) {
			Debug.Log ("重复打开Dialog name:" + dialog.dialog_name);
			return;
		}

		dialogs.Add (dialog.dialog_name, dialog);

		//计算打开的界面数
		Debug.Log ("打开了UI：" + dialog.dialog_name + ",  目前开启ui数" + dialogs.Count);
	}

	public void OnDialogOff(XDialog dialog) {
		if (null == dialog) {
			return;
		}

		if (string.IsNullOrEmpty (dialog.dialog_name)) {
			return;
		}

		// Removal matches by name only, so any dialog carrying a registered name clears that
		// entry.
		if (dialogs.ContainsKey (dialog.dialog_name)) {
			dialogs.Remove (dialog.dialog_name);

			Debug.Log ("关闭了UI：" + dialog.dialog_name + ",  目前开启ui数" + dialogs.Count);

		}
	}

	public bool isAnyDialogOn() {
		return dialogs.Count > 0;
	}
	public bool IsDialogOpened(string dialog_name) {
		// Unlike the open and close methods, a null name is not screened here, and ContainsKey
		// throws on null.
		return dialogs.ContainsKey (dialog_name);
	}

	private Dictionary<string, XDialog> dialogs = new Dictionary<string, XDialog> ();
}
