/*
 * Keeps this RectTransform's anchors on the screen's safe area, refitting in Update whenever the
 * safe area or screen size differs from the last fit.
 */
using UnityEngine;

// 把铺满全屏的 RectTransform 缩到屏幕安全区 (刘海屏), 安全区变化时重新适配
[RequireComponent(typeof(RectTransform))]
public class XFitSafeArea : MonoBehaviour
{
	RectTransform rt;
	Rect last_safe_area;
	Vector2 last_screen;

	void Awake()
	{
		rt = GetComponent<RectTransform>();
		Fit();
	}

	void Update()
	{
		if (last_safe_area != Screen.safeArea || last_screen.x != Screen.width || last_screen.y != Screen.height)
		{
			Fit();
		}
	}

	void Fit()
	{
		Rect safe = Screen.safeArea;
		// Stored before the size check, so a zero-size screen is not retried every frame until
		// something changes.
		last_safe_area = safe;
		last_screen = new Vector2(Screen.width, Screen.height);
		if (Screen.width <= 0 || Screen.height <= 0)
		{
			return;
		}
		// 安全区换算成锚点 (0~1), 例: 1080宽屏左边留出54像素 -> anchorMin.x = 0.05
		Vector2 min = safe.position;
		Vector2 max = safe.position + safe.size;
		min.x /= Screen.width;
		min.y /= Screen.height;
		max.x /= Screen.width;
		max.y /= Screen.height;
		rt.anchorMin = min;
		rt.anchorMax = max;
		rt.offsetMin = Vector2.zero;
		rt.offsetMax = Vector2.zero;
	}
}
