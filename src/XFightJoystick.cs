using UnityEngine;

// 战斗摇杆: 本物体上的固定摇杆 + 浮动摇杆(etcJoystickAir), 哪个在拖动就用哪个; 禁用时不能操作
public class XFightJoystick : MonoBehaviour
{
	// 浮动摇杆
	public ETCJoystick etcJoystickAir;

	private ETCJoystick joystick;
	// 固定摇杆
	private ETCJoystick MyJoystick
	{
		get
		{
			if (joystick == null)
			{
				joystick = GetComponent<ETCJoystick>();
			}
			return joystick;
		}
	}

	// 当前操作的摇杆, 浮动摇杆在动时优先
	public ETCJoystick ETCJoystick
	{
		get
		{
			if (IsMove(etcJoystickAir))
			{
				return etcJoystickAir;
			}
			if (MyJoystick != null)
			{
				return MyJoystick;
			}
			return etcJoystickAir;
		}
	}

	void OnEnable()
	{
		SetEnable(true);
	}

	void OnDisable()
	{
		SetEnable(false);
	}

	void SetEnable(bool is_enable)
	{
		if (MyJoystick != null)
		{
			MyJoystick.enabled = is_enable;
		}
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
		return IsMove(MyJoystick) || IsMove(etcJoystickAir);
	}

	// 摇杆有偏移就是在移动
	static bool IsMove(ETCJoystick j)
	{
		if (j == null || !j.enabled)
		{
			return false;
		}
		return j.axisX.axisValue != 0 || j.axisY.axisValue != 0;
	}
}
