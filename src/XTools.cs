/*
 * Static helpers for loading prefabs from Resources, pooling effect objects, formatting text and
 * numbers, making random codes and mapping world or screen positions onto UI canvases. The effect
 * pool shares two dictionaries: eff_s lists every object cloned per resource path, and eff_one_s
 * marks which objects are pooled and holds each one's release callback. ClonePoolEff reuses an
 * inactive pooled object or clones a new one. DestroyEffect hides and detaches pooled objects but
 * destroys any other. Release runs a holder's callback once, before reuse or on return.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// 常用工具 (克隆, 特效池, 文本, 坐标转换)
public class XTools
{
	#region 克隆

	// 从Resources加载预制体并实例化, 资源不存在返回null
	public static GameObject Clone(string path)
	{
		if (string.IsNullOrEmpty(path))
		{
			Debug.LogError("XTools.Clone 路径为空");
			return null;
		}
		GameObject prefab = Resources.Load<GameObject>(path);
		if (prefab == null)
		{
			Debug.LogError("XTools.Clone 资源不存在:" + path);
			return null;
		}
		return Object.Instantiate(prefab);
	}

	public static GameObject Clone(GameObject go)
	{
		if (go == null)
		{
			return null;
		}
		// A copy of a template inside a UI stays beside it, under the same canvas.
		return Object.Instantiate(go, go.transform.parent);
	}

	#endregion

	#region 特效池

	// 路径 -> 该路径克隆过的特效, 隐藏的可复用
	private static Dictionary<string, List<GameObject>> eff_s = new Dictionary<string, List<GameObject>>();
	// 池中特效 -> 回收时通知持有者的回调
	private static Dictionary<GameObject, Action> eff_one_s = new Dictionary<GameObject, Action>();

	// 取一个池中特效: 有隐藏的就复用, 没有就克隆新的. release_cb 在特效被回收时调用
	public static GameObject ClonePoolEff(string path, Action release_cb = null)
	{
		List<GameObject> list;
		if (!eff_s.TryGetValue(path, out list))
		{
			list = new List<GameObject>();
			eff_s.Add(path, list);
		}

		GameObject go = null;
		// The loop runs backward so RemoveAt skips nothing. It goes on after a match so every
		// destroyed entry is purged, and the object reused is the last inactive one in the list.
		for (int i = list.Count - 1; i >= 0; i--)
		{
			// 随父物体或切场景一起销毁了的, 移出池
			if (list[i] == null)
			{
				eff_one_s.Remove(list[i]);
				list.RemoveAt(i);
				continue;
			}
			if (go == null && !list[i].activeSelf)
			{
				go = list[i];
			}
		}

		if (go != null)
		{
			// 被复用前先通知上一个持有者, 免得它还拿着旧引用
			Release(go);
			// Reused objects come back as root objects, like freshly cloned ones.
			go.transform.SetParent(null);
			go.SetActive(true);
		}
		else
		{
			go = Clone(path);
			if (go == null)
			{
				return null;
			}
			list.Add(go);
		}

		// A null release_cb still marks the object as pooled, because DestroyEffect checks only
		// the key.
		eff_one_s[go] = release_cb;
		return go;
	}

	// 回收池中特效(隐藏, 脱离父物体), 不是池里的直接销毁
	public static void DestroyEffect(GameObject go)
	{
		if (go == null)
		{
			return;
		}
		if (!eff_one_s.ContainsKey(go))
		{
			Object.Destroy(go);
			return;
		}
		go.SetActive(false);
		// 脱离父物体, 父物体销毁时不会带走池里的特效
		go.transform.SetParent(null);
		Release(go);
	}

	// 回调只调用一次
	static void Release(GameObject go)
	{
		Action cb;
		if (eff_one_s.TryGetValue(go, out cb) && cb != null)
		{
			// Cleared before the call, so a DestroyEffect or reuse started from inside the
			// callback does not run it again.
			eff_one_s[go] = null;
			cb();
		}
	}

	#endregion

	#region 文本

	public static void SetText(Text text, string str)
	{
		if (text == null)
		{
			return;
		}
		// 同值不设置
		if (text.text != str)
		{
			text.text = str;
		}
	}

	static string[] k_unit_s = { "", "K", "M", "B", "T" };

	// 大数带单位, 例: LongToUnit(1234567, 2) = "1.23M", 小数截断并去掉末尾的0
	public static string LongToUnit(long num, int dot_num)
	{
		decimal v = num;
		int idx = 0;
		// Example: 1234567 becomes 1234.567, then 1.234567 with idx 2 (M). Past T it stops
		// dividing, so 5000000000000000 gives 5000T.
		while ((v >= 1000 || v <= -1000) && idx < k_unit_s.Length - 1)
		{
			v /= 1000;
			idx++;
		}
		if (idx == 0)
		{
			return num.ToString();
		}
		decimal p = 1;
		for (int i = 0; i < dot_num; i++)
		{
			p *= 10;
		}
		// Truncates toward zero instead of rounding: with dot_num 2, p is 100 and 1.234567 gives
		// 123 / 100 = 1.23, while 1.999 gives 1.99.
		v = decimal.Truncate(v * p) / p;
		string str = v.ToString("F" + dot_num, CultureInfo.InvariantCulture);
		if (str.Contains("."))
		{
			// Only run when a point exists, so zeros in the integer part stay: 1.20 gives 1.2 and
			// 2.00 gives 2.
			str = str.TrimEnd('0').TrimEnd('.');
		}
		return str + k_unit_s[idx];
	}

	// 补零, 例: str00(5) = "05", str00(5, 3) = "005"
	public static string str00(int v, int len = 2)
	{
		return v.ToString().PadLeft(len, '0');
	}

	const string k_code_chars = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
	static System.Random code_random = new System.Random();

	// 随机码 (数字和字母), 用作玩家唯一id
	public static string CreateRandomCode(int len)
	{
		StringBuilder sb = new StringBuilder(len);
		// System.Random is not thread-safe, so the shared instance is locked while drawing; each
		// character is one of the 62 in k_code_chars.
		lock (code_random)
		{
			for (int i = 0; i < len; i++)
			{
				sb.Append(k_code_chars[code_random.Next(k_code_chars.Length)]);
			}
		}
		return sb.ToString();
	}

	#endregion

	#region 坐标

	// 3D世界坐标 -> ui物体所在画布上的位置(世界坐标), cam为3D摄影机, 默认Camera.main
	public static Vector3 Get3DToUIPos(GameObject ui_go, Vector3 world_pos, Camera cam = null)
	{
		if (cam == null)
		{
			cam = Camera.main;
		}
		if (cam == null)
		{
			return world_pos;
		}
		Vector3 screen_pos = cam.WorldToScreenPoint(world_pos);
		return ScreenPointToUIPoint(ui_go.GetComponent<RectTransform>(), screen_pos);
	}

	// 屏幕坐标 -> rt平面上的位置(世界坐标), 可直接赋给ui的position
	public static Vector3 ScreenPointToUIPoint(RectTransform rt, Vector2 screen_pos)
	{
		Vector3 world_pos;
		if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, screen_pos, GetUICamera(rt), out world_pos))
		{
			return world_pos;
		}
		// If the screen ray misses rt's plane, the screen position itself is returned with z 0.
		return screen_pos;
	}

	// 覆盖模式的画布不需要摄影机
	static Camera GetUICamera(Transform t)
	{
		Canvas canvas = t.GetComponentInParent<Canvas>();
		if (canvas == null || canvas.renderMode == RenderMode.ScreenSpaceOverlay)
		{
			return null;
		}
		return canvas.worldCamera;
	}

	// t在container下的本地坐标, container为空时是世界坐标
	public static Vector3 GetLocalPositionInContainer(Transform t, Transform container)
	{
		if (container == null)
		{
			return t.position;
		}
		return container.InverseTransformPoint(t.position);
	}

	public static Quaternion GetLocalRotationInContainer(Transform t, Transform container)
	{
		if (container == null)
		{
			return t.rotation;
		}
		return Quaternion.Inverse(container.rotation) * t.rotation;
	}

	#endregion

	#region 其他

	const float k_net_retry_time = 2f;

	// 有网络时执行cb, 没有网络时每隔一段时间重试, 直到有网络
	public static void NetCheckRetry(Action cb)
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			cb?.Invoke();
			return;
		}
		Debug.Log("网络不可用, " + k_net_retry_time + "秒后重试");
		XLater.Do(() =>
		{
			NetCheckRetry(cb);
		}, k_net_retry_time, true);
	}

	// 动画片段时长(秒), 找不到返回0
	public static float GetAnimatorLength(Animator anim, string name)
	{
		if (anim == null || anim.runtimeAnimatorController == null)
		{
			return 0;
		}
		AnimationClip[] clips = anim.runtimeAnimatorController.animationClips;
		for (int i = 0; i < clips.Length; i++)
		{
			// The first clip with that name wins.
			if (clips[i] != null && clips[i].name == name)
			{
				return clips[i].length;
			}
		}
		return 0;
	}

	#endregion
}
