/*
 * Scales its own transform each frame by screen width over a design width, ScreenWidth, which is
 * 1080 unless set and the real screen width when set to 0 or less. It then moves registered top
 * items up and bottom items down by half the gap between the safe-area height and the 9:16 design
 * height, both in design units, measured from each item's first seen y. Static helpers convert
 * between screen and design units, and the main camera's lens shift is set from a similar gap.
 */
using System.Collections.Generic;
using UnityEngine;

public class XUiScale : MonoBehaviour {

	private static int ScreenWidth_ = 1080;
	public static int ScreenWidth {
		get {
			if (ScreenWidth_ <= 0) {
				return Screen.width;
			}
			return ScreenWidth_;
		}
		set {
			ScreenWidth_ = value;
		}
	}

	public static Rect safeArea {
		get {
			return Screen.safeArea;
		}
	}

	public List<Transform> tops = new List<Transform>();
	public List<Transform> bottoms = new List<Transform>();

	private Dictionary<Transform, float> orgis = new Dictionary<Transform, float>();

	void Start () {
	}

	// Update is called once per frame
	void Update () {
		var scale = (float)Screen.width / ScreenWidth;
		this.transform.localScale = new Vector3 (scale, scale, scale);

		var height_ui = ScreenWidth * 16 / 9;
		// Example: ScreenWidth 1080 on a 1170-wide screen with a 2400-high safe area gives 2215
		// against 1920, so diff is 147.
		var height_safe = ScreenWidth * (int)XUiScale.safeArea.height / Screen.width;
		var diff = (height_safe - height_ui) / 2;

		for (int i = 0; i < this.tops.Count; i++) {
			Transform t = this.tops[i];
			t.localPosition = new Vector3(t.localPosition.x, this.GetOrgiY(t) + diff, 0);
		}

		for (int i = 0; i < this.bottoms.Count; i++) {
			Transform t = this.bottoms[i];
			t.localPosition = new Vector3(t.localPosition.x, this.GetOrgiY(t) - diff, 0);
		}

		staticUpdateCameraToBottom ();
	}

	public void AddTop (Transform trans) {
		this.tops.Add (trans);
	}

	public void AddBottom (Transform trans) {
		this.bottoms.Add (trans);
	}

	public static float ToScreenPoint (float p) {
		return p * Screen.width / ScreenWidth;
	}

	public static Vector2 ToScreenPoint (Vector2 p) {
		return new Vector2 (XUiScale.ToScreenPoint (p.x), XUiScale.ToScreenPoint (p.y));
	}

	public static Vector3 ToScreenPoint (Vector3 p) {
		return new Vector3 (XUiScale.ToScreenPoint (p.x), XUiScale.ToScreenPoint (p.y), XUiScale.ToScreenPoint(p.z));
	}

	public static float ToUiPoint (float p) {
		return p * ScreenWidth / Screen.width;
	}

	public static Vector2 ToUiPoint (Vector2 p) {
		return new Vector2 (XUiScale.ToUiPoint (p.x), XUiScale.ToUiPoint (p.y));
	}

	public static Vector3 ToUiPoint (Vector3 p) {
		return new Vector3 (XUiScale.ToUiPoint (p.x), XUiScale.ToUiPoint (p.y), XUiScale.ToUiPoint (p.z));
	}

	/// <summary>
	/// Records each transform's y on first use and returns that from then on, so offsets are
	/// applied to the original position rather than piling up each frame.
	/// </summary>
	private float GetOrgiY (Transform trans) {
		float y;

		if (!this.orgis.ContainsKey (trans)) {
			y = trans.localPosition.y;
			this.orgis.Add (trans, y);
		} else {
			y = this.orgis[trans];
		}

		return y;
	}


	public static void staticUpdateCameraToBottom () {
		XUiScale.staticUpdateCameraToBottom (Camera.main);
	}

	public static void staticUpdateCameraToBottom (Camera camera) {
		var height_ui = ScreenWidth * 16 / 9;
		// Here the safe height is the screen height less twice the safe area's bottom inset, and
		// the gap is divided by ScreenWidth * 12 / 9. Example: a 1080x2340 screen with yMin 0 and
		// ScreenWidth 1080 gives 420 / 1440, a shift of about 0.29.
		var height_safe = ScreenWidth * (int)(Screen.height - XUiScale.safeArea.yMin * 2) / Screen.width;

		camera.lensShift = new Vector2 (0, (float)(height_safe - height_ui) / (float)(ScreenWidth * 12 / 9));
	}
}
