/*
 * Checks the GM console end to end. The game boots with isGM on, the console opens with a click on
 * gmBtn, commands are typed and sent with Return, and the reply is read back from the console's
 * Text rows. History rows are saved to PlayerPrefs and checked after a fresh engine starts on the
 * same data folder. ConsoleLines and Send depend on the console layout: they skip the first Text
 * row and take the reply from the second-to-last row.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static EngineRun;

public class GmTests
{
	// Starts the game with GM on (as `--gm` does), waits for the fight and opens the console.
	static void BootAndOpenConsole(string dir)
	{
		NewEngine(dir);
		// isGM is set as soon as the Boot scene loads, as the --gm option would set it. The
		// handler is removed after 0.1 s so later scene loads keep their default.
		System.Action<Scene, LoadSceneMode> gm = (s, m) => Object.FindObjectOfType<XLauncher>().isGM = true;
		SceneManager.sceneLoaded += gm;
		SceneManager.LoadScene("Boot");
		Step(0.1f);
		SceneManager.sceneLoaded -= gm;
		Step(8);
		Click("gmBtn");
	}

	/// <summary>
	/// Skip(1) drops the first Text under cmd_content, so only command and reply rows remain.
	/// </summary>
	static string[] ConsoleLines() =>
		Object.FindObjectOfType<GMCmdUi>().cmd_content.GetComponentsInChildren<Text>().Skip(1).Select(t => t.text).ToArray();

	// Types a line and sends it with Return; gives the reply printed below it.
	static string Send(string line)
	{
		EventSystem.Type(line);
		Engine.PressKey(KeyCode.Return);
		Step(1);
		string[] lines = ConsoleLines();
		// The test takes the reply from the second-to-last row, so it relies on one more row
		// following the reply.
		return lines[lines.Length - 2];
	}

	static string[] HistoryRows() =>
		Object.FindObjectOfType<GMCmdUi>().histroy_content.GetComponentsInChildren<HistoryPreUi>().Select(r => r.info_text.text).ToArray();

	[Fact]
	public void CommandsChangeTheGameOrAnswerTheirUsage()
	{
		BootAndOpenConsole(HostRun.NewDataDir());
		long fight = XMainFightUi.instance.FightMoney, money = XDataMgr.instance.GetPlayer().money;

		Assert.Equal("成功 : 添加 100 麦子", Send("mai 100"));
		Assert.Equal(fight + 100, XMainFightUi.instance.FightMoney);
		Assert.Equal("成功 : 添加 100 金币", Send("money 100"));
		Assert.Equal(money + 100, XDataMgr.instance.GetPlayer().money);
		Assert.Equal("错误 : 您添加的数值不正确", Send("exp 0"));
		Assert.Equal("用法 : money [value]", Send("money"));
		Assert.Equal("用法 : tower [index] [id]", Send("tower 1"));
		Assert.Equal("错误 : 未知命令", Send("fly"));
		int count = ConsoleLines().Length;
		// An empty line adds no rows, so the count taken before sending it must still hold.
		Send("");
		Assert.Equal(count, ConsoleLines().Length);

		XGame first = XGame.instance;
		Assert.Equal("成功 : 跳转到 1-2 关卡", Send("jump 1-2"));
		// The jump reloads the fight. A new XGame instance and stage 2 in the chapter data show
		// the jump took effect.
		Step(8);
		Assert.Equal(2, XDataMgr.instance.GetPlayerChapter().stage);
		Assert.NotSame(first, XGame.instance);
		Assert.NotNull(XMainFightUi.instance);
	}

	[Fact]
	public void HistoryOutlivesARestartIsReusedDeletedAndCleared()
	{
		string dir = HostRun.NewDataDir();
		BootAndOpenConsole(dir);
		Send("mai 1");
		Send("money");
		// Saved explicitly so the next boot on the same folder finds the history.
		PlayerPrefs.Save();

		BootAndOpenConsole(dir);
		Click("drop_down_btn");
		// Newest first: the command sent last is the top row.
		Assert.Equal(new[] { "money", "mai 1" }, HistoryRows());
		// this_btn copies the row's command into the input field. del_button then removes that row
		// alone.
		Click("this_btn");
		Assert.Equal("money", Object.FindObjectOfType<GMCmdUi>().inputfield.text);
		Click("del_button");
		Assert.Equal(new[] { "mai 1" }, HistoryRows());
		Click("clear_btn");
		Assert.Empty(HistoryRows());
		PlayerPrefs.Save();

		BootAndOpenConsole(dir);
		Click("drop_down_btn");
		Assert.Empty(HistoryRows());
	}
}
