/*
 * Music and sound switches in PlayerPrefs: a missing key or any value but 0 reads as on, and
 * SetSoundPlay saves to disk at once.
 */
using UnityEngine;

// 设置存档 (音乐, 音效开关), 存在PlayerPrefs, 默认开
public class XSettingSave
{
	const string k_pp_bgm_play = "setting_bgm_play";
	const string k_pp_sound_play = "setting_sound_play";

	public static bool GetBGMPlay()
	{
		return PlayerPrefs.GetInt(k_pp_bgm_play, 1) != 0;
	}

	public static bool GetSoundPlay()
	{
		return PlayerPrefs.GetInt(k_pp_sound_play, 1) != 0;
	}

	public static void SetSoundPlay(bool play)
	{
		PlayerPrefs.SetInt(k_pp_sound_play, play ? 1 : 0);
		PlayerPrefs.Save();
	}
}
