// 游戏常量
public class XGameConsts
{
	// PlayerPrefs 存档键
	public const string k_pp_key_player = "pp_key_player";
	public const string k_pp_key_playerchapter = "pp_key_playerchapter";
	// 存档版本, 版本号不同时清空存档 (玩家id保留)
	public const string k_pp_version_key = "pp_version";
	public const string k_pp_version_value = "1";
	// 玩家唯一id, 直接存在PlayerPrefs
	public const string k_pp_key_player_id = "pp_key_player_id";

	// 加载界面预制体
	public const string k_loading_ui = "XUIs/loading_ui";

	// 普通死亡动画, 随机播一个
	public static readonly string[] dead_com_ani_name = { "dead_0", "dead_1" };

	// 鸡被打中的叫声, 随机播一个
	public static readonly string[] k_ji_hit_soundS = { "XSounds/game/ji_hit_0", "XSounds/game/ji_hit_1", "XSounds/game/ji_hit_2" };
}
