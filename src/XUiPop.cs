using DG.Tweening;
using UnityEngine;

/// <summary>
/// Pops the object in from 20% scale to its own scale on start.
/// </summary>
public class XUiPop : MonoBehaviour {

	// Use this for initialization
	void Start () {
		var scale = this.transform.localScale;
		this.transform.localScale = new Vector3 (0.2f, 0.2f, 1.0f);
		// OutBack overshoots a little before settling at the original scale.
		this.transform.DOScale (scale, 0.17f)
			.SetEase (Ease.OutBack);
	}

	// Update is called once per frame
	void Update () {

	}

	void OnDestroy () {
	}

}
