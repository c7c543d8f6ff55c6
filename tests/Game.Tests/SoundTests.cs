using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using UnityEngine;
using static EngineRun;

public class SoundTests
{
	static int Sounds() => Engine.AllObjects().Count(o => o.name == "sound");

	[Fact]
	public void FightMusicAndSoundsPlayAndTheSwitchesSurviveARestart()
	{
		string dir = HostRun.NewDataDir();
		const string fight = "wait 10\nclick nextWaveBtn\nwait 0.1\nshow\nwait 0.6\nshow\nquit\n";
		string[] on = HostRun.Run(dir, fight).Split("> show");
		Assert.Matches(@"music @ .*<fight_bgm_0 [\d.]+/[\d.]+s>", on[1]);
		Assert.Contains("<nextwave ", on[1]);
		Assert.DoesNotContain("<nextwave ", on[2]);

		// The switches are the saved settings XMainGame.Begin applies at start.
		string prefs = Path.Combine(dir, "playerprefs.json");
		var json = JsonNode.Parse(File.ReadAllText(prefs));
		json["int"]["setting_sound_play"] = 0;
		json["int"]["setting_bgm_play"] = 0;
		File.WriteAllText(prefs, json.ToJsonString());
		string off = HostRun.Run(dir, fight);
		Assert.DoesNotMatch("(?m)^sound @", off);
		Assert.Matches(@"music @ .*<fight_bgm_0 [\d.]+/[\d.]+s not playing>", off);
		json = JsonNode.Parse(File.ReadAllText(prefs));
		Assert.Equal(0, (int)json["int"]["setting_sound_play"]);
		Assert.Equal(0, (int)json["int"]["setting_bgm_play"]);
	}

	[Fact]
	public void LimiterLetsTwoOfANamePlayAndFreesASlotWhenOneEnds()
	{
		NewEngine();
		XSound.OnOff(true);
		for (int i = 0; i < 3; i++) XSoundSLimit.instance.Play("XSounds/game/boom_small");
		Assert.Equal(2, Sounds());
		Step(Resources.Load<AudioClip>("XSounds/game/boom_small").length + 0.1f);
		Assert.Equal(0, Sounds());
		XSoundSLimit.instance.PlaySpatial("XSounds/game/boom_small", Vector3.zero);
		Assert.Equal(1, Sounds());

		// A kept sound holds its slot until the limiter's Destroy releases it.
		const string shot = "XSounds/game/shoot_rifle";
		XSound a = XSoundSLimit.instance.PlayNoDestroy(shot);
		Assert.NotNull(XSoundSLimit.instance.PlayNoDestroy(shot));
		Assert.Null(XSoundSLimit.instance.PlayNoDestroy(shot));
		XSoundSLimit.instance.Destroy(a, shot);
		Assert.NotNull(XSoundSLimit.instance.PlayNoDestroy(shot));

		// Stopping every sound ends the playing one's slot too: two of the name play again.
		XSound.StopAllSound();
		Step(0.1f);
		for (int i = 0; i < 2; i++) XSoundSLimit.instance.Play("XSounds/game/boom_small");
		Assert.Equal(2, Sounds());
	}

	[Fact]
	public void LoaderGivesClipsFromResourcesAndThroughUnityFS()
	{
		NewEngine();
		XSound.OnOff(true);
		XMusic.SetRealtime(true); // makes the "music" object the fs path attaches its asset to
		Dictionary<string, AudioClip> got = null;
		XAudioLoader.Load(new Dictionary<string, string> { { "XSounds/game/car_hit", "res" }, { "XSounds/game/fox_hit", "fs" } },
			clips => got = clips, () => Assert.Fail("load failed"));
		Step(0.1f);
		Assert.Equal("car_hit", got["XSounds/game/car_hit"].name);
		Assert.Equal("fox_hit", got["XSounds/game/fox_hit"].name);
		Assert.True(got["XSounds/game/fox_hit"].length > 0);

		// A missing clip: Resources answers null, UnityFS fails.
		bool resAnswered = false, fsFailed = false;
		AudioClip res = null;
		XAudioLoader.LoadRes("XSounds/none", clip => { resAnswered = true; res = clip; });
		XAudioLoader.LoadFs("XSounds/none", clip => Assert.Fail("fs gave a clip"), () => fsFailed = true);
		Step(0.1f);
		Assert.True(resAnswered);
		Assert.Null(res);
		Assert.True(fsFailed);
		Assert.DoesNotContain(Engine.AllObjects(), o => o.name == "XAudioLoader" || o.name == "XAssetLoader");
	}

	[Fact]
	public void AnMp3TheLoaderCannotConvertIsLetGo()
	{
		NewEngine();
		// An mp3 through the wav path: the conversion throws here (no Windows codec), the file is let go.
		string mp3 = Path.Combine(HostRun.NewDataDir(), "a.mp3");
		File.WriteAllBytes(mp3, new byte[] { 0xFF, 0xFB, 0x90, 0x00 }.Concat(new byte[413 * 3]).ToArray());
		Assert.ThrowsAny<System.Exception>(() => XAudioLoader.LoadWav(mp3, clip => { }, () => { }));
		File.Open(mp3, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
	}
}
