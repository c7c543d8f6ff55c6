/*
 * Sets a CanvasScaler's reference resolution to a 9:16 portrait shape, then matches width on
 * screens narrower than 9:16 and height on wider ones. It uses the Canvas on its own object, else
 * the outermost Canvas among its parents, and acts only if that scaler starts matching width;
 * Update repeats the choice whenever the screen size changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class XUiAdaptForPad : MonoBehaviour {

	private const int ui_make_width = 9;
	private const int ui_make_height = 16;
	private CanvasScaler cs = null;
	private int sw = 0;
	private int sh = 0;
	void Awake () {
		var c = this.GetComponent<Canvas>();
		if (c == null) {
			c = GetCanvas(this.transform);
		}
		if (c == null) {
			return;
		}
		this.cs = c.GetComponent<CanvasScaler>();
		if (this.cs == null) {
			return;
		}
		// A scaler not set to match width is left alone, and cs is cleared so Update does nothing.
		if (this.cs.matchWidthOrHeight != 0) {
			this.cs = null;
			return;
		}
		var rr = this.cs.referenceResolution;
		rr.y = rr.x * ui_make_height / ui_make_width;
		this.cs.referenceResolution = rr;
		this.Adapt ();
	}

	private void Adapt () {
		this.sw = Screen.width;
		this.sh = Screen.height;
		// Compares the screen with 9:16 by cross-multiplying: 1080x1920 gives 0 and keeps width,
		// while 1536x2048 gives 24576 - 18432 > 0 and switches to height.
		var val = this.sw * ui_make_height - this.sh * ui_make_width;
		this.cs.matchWidthOrHeight = val <= 0 ? 0 : 1;
	}

	void Update () {
		if ((this.cs == null) || (this.sw == Screen.width && this.sh == Screen.height)) {
			return;
		}
		this.Adapt ();
	}

	private static Canvas GetCanvas (Transform rt) {
		Canvas c = null;
		for (var p = rt.parent; p != null ; p = p.parent) {
			var cc = p.gameObject.GetComponent<Canvas>();
			if (cc != null) {
				// The loop keeps going after a hit, so the outermost Canvas among the parents
				// wins.
				c = cc;
			}
		}
		return c;
	}

}
