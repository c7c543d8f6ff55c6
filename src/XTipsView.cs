/*
 * Draws a tip bubble: a white XCircleRect background with black centered text, both built as
 * children in Start. Each frame Update copies the public fontSize, str and alpha onto the Text and
 * a CanvasGroup, and resizes the background whenever the text's fitted size, circle_r or minWidth
 * differ from the values last applied. The background is the text size plus circle_r on each side,
 * widened to at least minWidth.
 */
using UnityEngine;
using UnityEngine.UI;

public class XTipsView : MonoBehaviour {

	public int fontSize = 14;
	public string str = "New Text";
	public float alpha = 1.0f;
	private Vector2 text_size_update = Vector2.zero;
	/// <summary>
	/// Reports width 0 when str is empty, whatever the RectTransform holds, so an empty tip sizes
	/// to twice circle_r or to minWidth.
	/// </summary>
	private Vector2 text_rt_sizeDelta {
		get {
			Vector2 rt_size = this.text_rt.sizeDelta;
			if (string.IsNullOrEmpty (this.str)) {
				rt_size.x = 0;
			}
			return rt_size;
		}
	}

	private XCircleRect back;
	private RectTransform back_rt;

	private Text text;
	private RectTransform text_rt;

	public float circle_r;
	public float minWidth;
	private float circle_r_update;
	private float minWidth_update;

	private CanvasGroup cg;

	/// <summary>
	/// The CanvasGroup is ensured in Awake, before Update, which reads cg every frame.
	/// </summary>
	void Awake () {
		this.cg = this.gameObject.GetComponent<CanvasGroup> ();
		if (this.cg == null) {
			this.cg = this.gameObject.AddComponent<CanvasGroup> ();
		}
	}

	// Use this for initialization
	void Start () {
		var go_back = new GameObject ();
		go_back.name = "back";
		go_back.transform.SetParent (this.transform, false);
		this.back = go_back.AddComponent<XCircleRect> ();
		this.back.clr = Color.white;
		this.back_rt = this.back.GetComponent<RectTransform> ();

		var go_text = new GameObject ();
		go_text.name = "text";
		go_text.transform.SetParent (this.transform, false);
		this.text = go_text.AddComponent<Text> ();
		this.text.color = Color.black;
		Font ArialFont = (Font)Resources.GetBuiltinResource (typeof(Font), "Arial.ttf");
		if (ArialFont != null) {
			this.text.font = ArialFont;
		}
		this.text.alignment = TextAnchor.MiddleCenter;
		var content_size_fitter = this.text.gameObject.AddComponent<ContentSizeFitter> ();
		content_size_fitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
		content_size_fitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

		this.text_rt = this.text.GetComponent<RectTransform> ();

		// Applies the current settings as soon as the children exist instead of waiting for the
		// next frame.
		this.Update ();
	}

	// Update is called once per frame
	void Update () {
		if (this.text.fontSize != this.fontSize) {
			this.text.fontSize = this.fontSize;
		}
		if (!this.text.text.Equals (this.str)) {
			this.text.text = this.str;
		}
		// The *_update fields hold the last applied values, so onChange runs only on a change, not
		// every frame.
		if (this.text_size_update != this.text_rt_sizeDelta ||
			this.circle_r_update != this.circle_r ||
			this.minWidth_update != this.minWidth) {
			this.text_size_update = this.text_rt_sizeDelta;
			this.circle_r_update = this.circle_r;
			this.minWidth_update = this.minWidth;
			this.onChange (this.text_size_update, this.circle_r_update, this.minWidth_update);
		}
		if (this.cg.alpha != this.alpha) {
			this.cg.alpha = this.alpha;
		}
	}

	private void onChange (Vector2 a_text_size, float a_circle_r, float a_minWidth) {
		// Example: text 100 by 20 with circle_r 10 gives 120 by 40; with minWidth 150 the width
		// becomes 150.
		float width = a_text_size.x + a_circle_r + a_circle_r;
		float height = a_text_size.y + a_circle_r + a_circle_r;
		if (width < a_minWidth) {
			width = a_minWidth;
		}
		this.back_rt.sizeDelta = new Vector2 (width, height);
		this.back.circle_r = a_circle_r;
	}

}
