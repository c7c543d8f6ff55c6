// 调试开关 (默认全部关闭)
public class XGameDebug
{
	/// <summary>
	/// Created on first read, then shared by every caller, so a switch set through it stays set for
	/// all later readers.
	/// </summary>
	public static XGameDebug instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new XGameDebug();
			}
			return instance_;
		}
	}
	/// <summary>
	/// Null until instance is first read.
	/// </summary>
	private static XGameDebug instance_ = null;

	// 同时最多只有一个敌人
	public bool is_only_one_enemy = false;
	// 无敌, 不掉血
	public bool is_wudi = false;
	// 不为空时, 只有该id的对象能射击
	public string only_can_shoot_obj_id = "";
	// 只有我方能射击
	public bool only_can_shoot_is_good = false;
	// 显示子弹路径
	public bool is_show_zidan_path = false;
}
