/*
 * Checks the fight HUD in two ways. Two tests run the host process with typed commands and parse
 * the object tree it prints at each "show". The others run the engine in-process to check the
 * joystick, all-or-nothing money spending, the revive prompt and the end of a fight. Shows cuts a
 * host's output into one piece per show, and Text pulls a named node's text out of one piece.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public class HudTests
{
	// The text after each "> show" of a host run, up to the next command.
	internal static string[] Shows(string output)
	{
		// Splits at every line that is exactly "> show". Skip(1) drops what came before the first
		// show, and each piece is cut at the next "> " command line. For example, "> show\nA\n>
		// wait 1\n" yields "\nA\n".
		return Regex.Split(output, "^> show\r?$", RegexOptions.Multiline).Skip(1)
			.Select(s => Regex.Split(s, "^> ", RegexOptions.Multiline)[0]).ToArray();
	}

	internal static string Text(string show, string name)
	{
		// Matches one line: optional indent, the node name, " @ ", then a [Text] component and its
		// quoted text. It returns the quoted text, or an empty string if no node matches.
		return Regex.Match(show, "^ *" + Regex.Escape(name) + " @ .*\\[Text\\] \"(.*)\"$", RegexOptions.Multiline).Groups[1].Value;
	}

	[Fact]
	public void HudTextsEggsJoystickAndPauseWorkInTheHost()
	{
		// Six shows, taken at start, after clicking three eggs, after holding the joystick right
		// for a second, with the pause confirmation open, after cancelling and continuing, and
		// after confirming the leave.
		string output = HostRun.Run(HostRun.NewDataDir(),
			"wait 5\nshow\n" +
			"click build_btn_1\nclick build_btn_2\nclick build_btn_3\nwait 0.5\nshow\n" +
			"axis 1 0\nwait 1\naxis 0 0\nshow\n" +
			"click backBtn\nclick back_btn\nshow\nclick cancel_btn\nclick continue_btn\nwait 1\nshow\n" +
			"click backBtn\nclick back_btn\nclick confirm_btn\nwait 8\nshow\nquit\n");
		Assert.DoesNotContain("Exception", output);
		string[] s = Shows(output);

		Assert.Equal("20", Text(s[0], "moneyText"));
		Assert.Equal("0/3波", Text(s[0], "waveText"));
		Assert.Equal("5", Text(s[0], "lifeText"));
		Assert.Equal("1", Text(s[0], "expLv"));

		// Two hatches at 10 each; the third egg is refused and keeps its price.
		Assert.Equal("0", Text(s[1], "moneyText"));
		// The two hatched soldiers appear as bs clones at the second indent level.
		Assert.Equal(2, Regex.Matches(s[1], @"^  bs\d\(Clone\)", RegexOptions.Multiline).Count);
		// Three price labels remain: on the refused egg and on the two eggs not clicked. The two
		// hatched eggs show an upgrade label instead.
		Assert.Equal(3, Regex.Matches(s[1], "孵化 10").Count);
		Assert.Equal(2, Regex.Matches(s[1], "升级 ").Count);

		float x = float.Parse(Regex.Match(s[2], @"p1\(Clone\) @ \(([-\d.]+),").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
		// One second of axis 1 0 must carry the player past x 2.5. The value is parsed with the
		// invariant culture, so the decimal point reads the same on any machine.
		Assert.True(x > 2.5f, "player x " + x);

		Assert.Contains("pause_game_ui(Clone)", s[3]);
		Assert.Contains("pause_game_confirm_ui(Clone)", s[3]);
		Assert.DoesNotContain("main_fight_ui(Clone)", s[3]);
		// Cancel and continue close both pause dialogs and bring the fight HUD back.
		Assert.DoesNotContain("pause_game", s[4]);
		Assert.Contains("main_fight_ui(Clone)", s[4]);

		// Leaving reloads the fight from its start: fresh money, unhatched eggs.
		Assert.DoesNotContain("pause_game", s[5]);
		Assert.Equal("20", Text(s[5], "moneyText"));
		// All five eggs show their hatch price again.
		Assert.Equal(5, Regex.Matches(s[5], "孵化 10").Count);
	}

	[Fact]
	public void NextWaveButtonPaysTheBonusAndTheWarningStartsTheWaveAfter40s()
	{
		string output = HostRun.Run(HostRun.NewDataDir(),
			"wait 5\nclick nextWaveBtn\nwait 20\nshow\nclick nextWaveBtn\nshow\nwait 60\nshow\nquit\n");
		string[] s = Shows(output);
		// The first click calls wave 1 early. Twenty seconds later the second click calls wave 2
		// and shows a bonus.
		Assert.Equal("1/3波", Text(s[0], "waveText"));
		Assert.Equal("2/3波", Text(s[1], "waveText"));
		long before = long.Parse(Text(s[0], "moneyText"));
		// The bonus is read from a moneyText line whose quoted text starts with '+'. The plain
		// number line must then be at least the earlier money plus that bonus.
		long bonus = long.Parse(Regex.Match(s[1], "moneyText @ .*\"\\+(\\d+)\"").Groups[1].Value);
		Assert.True(bonus > 0);
		Assert.True(long.Parse(Regex.Match(s[1], "^    moneyText @ .*\"(\\d+)\"$", RegexOptions.Multiline).Groups[1].Value) >= before + bonus);
		// No click: the warning ran out and called the last wave.
		Assert.Equal("3/3波", Text(s[2], "waveText"));
	}

	[Fact]
	public void TheJoystickKeepsAPlayerStandingAboveTheGroundLevel()
	{
		EngineRun.NewEngine();
		UnityEngine.SceneManagement.SceneManager.LoadScene("Boot");
		EngineRun.Step(5);
		Transform player = XGame.instance.playerObj.transform;
		// Lifted one unit above its start. After half a second on the joystick, y must still be 1
		// to three decimals, facing +x (yaw 90) with no pitch.
		player.position += Vector3.up;
		foreach (var j in Object.FindObjectsOfType<ETCJoystick>()) j.axisX.axisValue = 1;
		EngineRun.Step(0.5f);
		Assert.Equal(1f, player.position.y, 3);
		Assert.Equal(90f, player.eulerAngles.y, 1);
		Assert.Equal(0f, player.eulerAngles.x, 1);
	}

	[Fact]
	public void FightMoneyIsSpentAllOrNothing()
	{
		Engine.Reset();
		var hud = new GameObject("hud").AddComponent<XMainFightUi>();
		hud.AddProperty(20, 0);
		// Asking 30 of 20 fails with -1 and leaves all 20. Asking exactly 20 succeeds with 0 and
		// leaves nothing.
		Assert.Equal(-1, hud.DrawMoney(30));
		Assert.Equal(20, hud.FightMoney);
		Assert.Equal(0, hud.DrawMoney(20));
		Assert.Equal(0, hud.FightMoney);
		// actionMoney refuses both -1 and 0 with -1, and the balance stays 0.
		Assert.Equal(-1, hud.actionMoney(-1));
		Assert.Equal(-1, hud.actionMoney(0));
		Assert.Equal(0, hud.FightMoney);
	}

	[Fact]
	public void RevivePromptShowsItsVariantAndTimesOutOnUnscaledTime()
	{
		Engine.Reset();
		Engine.dataPath = HostRun.NewDataDir();
		foreach (string type in new[] { XReviveUi.car, XReviveUi.timer })
		{
			bool no = false;
			// Yes is null here: only the timeout path is tested for each variant.
			XReviveUi.Open(type, null, () => no = true);
			Engine.Step(1f / 30f);
			var view = Object.FindObjectOfType<ReviveUi>();
			Assert.Equal(type == XReviveUi.car, view.car_go.activeSelf);
			Assert.Equal(type == XReviveUi.timer, view.timer_go.activeSelf);
			// The prompt pauses the game with timeScale 0, so its countdown can only end on
			// unscaled time. 21 × 30 frames is 21 seconds.
			Assert.Equal(0f, Time.timeScale);
			for (int i = 0; i < 21 * 30; i++) Engine.Step(1f / 30f);
			Assert.True(no);
			// Unity's overloaded == reports a destroyed object as null, so this checks that the
			// prompt was closed.
			Assert.True(view == null);
			Assert.Equal(1f, Time.timeScale);
		}

		// Yes closes the prompt: its countdown never calls no.
		bool yes = false, no2 = false;
		XReviveUi.Open(XReviveUi.car, () => yes = true, () => no2 = true);
		Engine.Step(1f / 30f);
		EngineRun.Click("yes_btn");
		Assert.True(yes);
		Assert.True(Object.FindObjectOfType<ReviveUi>() == null);
		Assert.Equal(1f, Time.timeScale);
		for (int i = 0; i < 21 * 30; i++) Engine.Step(1f / 30f);
		Assert.False(no2);
	}

	[Fact]
	public void TheJoystickStopsAtTheEnd()
	{
		EngineRun.NewEngine();
		UnityEngine.SceneManagement.SceneManager.LoadScene("Boot");
		EngineRun.Step(5);
		Assert.True(XMainFightUi.instance.fightJoystick().enabled);

		// Over(false) ends the fight. One frame later the fight joystick is disabled.
		XGame.instance.Over(false);
		Engine.Step(1f / 30f);
		Assert.False(XMainFightUi.instance.fightJoystick().enabled);
	}
}
