/*
 * Checks how a fight ends. The first two tests run the hosted game on a command script from
 * PlayOut and read the HUD and saved prefs. The last two boot the Boot scene in-process and act on
 * the player or base directly.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using static EngineRun;

public class EndTests
{
	/// <summary>
	/// Reads the prefs file that a hosted run saved into its data directory.
	/// </summary>
	static string Prefs(string dir) => File.ReadAllText(Path.Combine(dir, "playerprefs.json"));

	// Calls each wave early while one is waiting, for about two minutes, then closes the result.
	static string PlayOut(string start)
	{
		var sb = new StringBuilder(start).Append("click nextWaveBtn\n");
		// Twelve 10-second waits, each followed by a call: 120 seconds after the opening click.
		for (int i = 0; i < 12; i++) sb.Append("wait 10\nclick nextWaveBtn\n");
		// The first show captures the result screen. The second, taken after closing it, captures
		// the next fight's HUD; the tests read them as s[0] and s[1].
		return sb.Append("show\nclick close_btn\nwait 10\nshow\nquit\n").ToString();
	}

	[Fact]
	public void ClearingTheLastSectionWinsRewardsAndLeadsToTheNextStage()
	{
		string dir = HostRun.NewDataDir();
		string output = HostRun.Run(dir, PlayOut("wait 5\n"));
		Assert.Contains("攻方胜利", output);
		string[] s = HudTests.Shows(output);
		Assert.Equal("胜利", HudTests.Text(s[0], "win_go"));
		Assert.Equal("第1章 第1关  守住3波", HudTests.Text(s[0], "stage_text"));
		Assert.Equal("金钱 +100\\n经验 +50", HudTests.Text(s[0], "reward_text"));
		Assert.Equal("0/4波", HudTests.Text(s[1], "waveText"));

		// After a restart: the reward is in the player (exp|money|...), the fight is on stage 2.
		string again = HostRun.Run(dir, "wait 5\nshow\nquit\n");
		Assert.Equal("0/4波", HudTests.Text(HudTests.Shows(again)[0], "waveText"));
		// Replace puts a space after each key's colon, so the match holds however the file is
		// spaced.
		Assert.Contains("\"pp_key_player\": \"50|100|", Prefs(dir).Replace("\":\"", "\": \""));
		Assert.Contains("\"pp_key_playerchapter\": \"1|2|1|0|", Prefs(dir).Replace("\":\"", "\": \""));
	}

	[Fact]
	public void ADestroyedCarLosesAndResetsTheSection()
	{
		string dir = HostRun.NewDataDir();
		// The player walks away from the enemies' paths, so they reach the car.
		string output = HostRun.Run(dir, PlayOut("wait 5\naxis 1 1\nwait 3\naxis 0 0\n"));
		Assert.Contains("防方胜利", output);
		string[] s = HudTests.Shows(output);
		Assert.Equal("0", HudTests.Text(s[0], "lifeText"));
		Assert.Equal("失败", HudTests.Text(s[0], "lose_go"));
		// After the loss the section starts over, with no waves done and life back to 5.
		Assert.Equal("0/3波", HudTests.Text(s[1], "waveText"));
		Assert.Equal("5", HudTests.Text(s[1], "lifeText"));
		Assert.Contains("\"pp_key_playerchapter\": \"1|1|1|0|", Prefs(dir).Replace("\":\"", "\": \""));
	}

	[Fact]
	public void ADeadPlayerRevivesWhereItFellAfterTheCountdown()
	{
		NewEngine();
		SceneManager.LoadScene("Boot");
		Step(5);
		// Walk the player off its start point with the joystick, as the host's axis command does.
		SetAxis(1, 0);
		Step(1);
		SetAxis(0, 0);
		Vector3 fell = XGame.instance.playerObj.transform.position;
		// An amount large enough to kill in one call; the asserts below rely on it.
		XGame.instance.playerObj.SimDecHp(1000000);
		Step(1);
		// Compared with ==, so a destroyed object counts as null, as Unity's Object equality does.
		Assert.True(XGame.instance.playerObj == null);
		Assert.NotNull(Object.FindObjectOfType<XPlayerReviveUi>());
		Step(5);
		Assert.True(Object.FindObjectOfType<XPlayerReviveUi>() == null);
		XPlayerObject back = XGame.instance.playerObj;
		Assert.True(back != null && !back.IsDead());
		Assert.Equal(fell.x, back.transform.position.x, 2);
		Assert.Equal(fell.z, back.transform.position.z, 2);
	}

	[Fact]
	public void ABaseDestroyedWhileTheLastSectionsWavesArePendingStillWins()
	{
		NewEngine();
		SceneManager.LoadScene("Boot");
		Step(5);
		// Setting the section before NextSection makes it start the stage's last section.
		XDataMgr.instance.GetPlayerChapter().section = 3; // the last of stage 1-1's three
		XGame.instance.NextSection(true);
		Assert.True(XGame.instance.un_soldier_num > 0);
		XGame.instance.baseBuild.SimDead();
		Step(5);
		Assert.NotNull(Object.FindObjectOfType<XJieSuanUi>());
		// The win moved the chapter on to stage 2.
		Assert.Equal(2, XDataMgr.instance.GetPlayerChapter().stage);
	}

	static void SetAxis(float x, float y)
	{
		foreach (var j in Object.FindObjectsOfType<ETCJoystick>())
		{
			j.axisX.axisValue = x;
			j.axisY.axisValue = y;
		}
	}
}
