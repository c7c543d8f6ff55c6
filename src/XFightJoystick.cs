/*
 * Combines a fixed joystick on this object with an optional floating one: the floating one wins
 * while it is deflected, and enabling or disabling this component switches both on or off.
 */
using UnityEngine;

// 战斗摇杆: 本物体上的固定摇杆 + 浮动摇杆(etcJoystickAir), 哪个在拖动就用哪个; 禁用时不能操作
public class XFightJoystick : MonoBehaviour
{
	// 浮动摇杆
	public ETCJoystick etcJoystickAir;

	// 固定摇杆
	private ETCJoystick joystick;

	// 当前操作的摇杆, 浮动摇杆在动时优先
	public ETCJoystick ETCJoystick
	{
		get
		{
			return IsMove(etcJoystickAir) ? etcJoystickAir : joystick;
		}
	}

	void Awake()
	{
		joystick = GetComponent<ETCJoystick>();
	}

	void OnEnable()
	{
		SetEnable(true);
	}

	void OnDisable()
	{
		SetEnable(false);
	}

	// AddComponent 时 etcJoystickAir 还没设置
	void SetEnable(bool is_enable)
	{
		joystick.enabled = is_enable;
		if (etcJoystickAir != null)
		{
			etcJoystickAir.enabled = is_enable;
		}
	}

	public bool IsMoving()
	{
		if (!enabled)
		{
			return false;
		}
		return IsMove(joystick) || IsMove(etcJoystickAir);
	}

	// 摇杆有偏移就是在移动
	static bool IsMove(ETCJoystick j)
	{
		if (!j.enabled)
		{
			return false;
		}
		// Any nonzero axis counts, so a disabled joystick reports still even if its axes hold a
		// value.
		return j.axisX.axisValue != 0 || j.axisY.axisValue != 0;
	}
}
