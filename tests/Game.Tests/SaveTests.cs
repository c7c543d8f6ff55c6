/*
 * Exercises the save layer. Start repeats the launcher's load steps on a data folder. Tests reuse
 * one folder across several Starts to see which of two stores is loaded: PlayerPrefs, kept in
 * playerprefs.json, or the save_bak backup files. They also check that a version change wipes the
 * data but keeps the player id, and that chapter progress and fight data survive a restart.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SaveTests
{
	// Opens the save as the launcher does, on a data folder, as a fresh start of the game would.
	static bool Start(string dir)
	{
		EngineRun.NewEngine(dir);
		XStaticMgr.instance.Init();
		XDataMgr.instance.Clear();
		XSave.instance.Init();
		XPlayer.InitUuid();
		XPlayer.CheckPpVersion();
		// The result is false only when no store loads and nothing is created, as the last step of
		// the first test shows.
		return XSave.instance.LoadAndCreate(XPlayerController.actionLoad, () => XPlayerController.actionCreate(), XDataMgr.instance.Clear);
	}

	static XPlayer Player => XDataMgr.instance.GetPlayer();

	[Fact]
	public void LoadsTheNewerStoreFallsBackToTheOtherAndCreatesWhenNeitherLoads()
	{
		string dir = HostRun.NewDataDir();
		string prefsFile = Path.Combine(dir, "playerprefs.json"), bakPlayer = Path.Combine(dir, "save_bak", "pp_key_player.sb");
		Assert.True(Start(dir));
		XPlayerController.actionMoney(100);
		// 301 one-second steps pass both intervals once, so the backup file now holds the 100 just
		// added.
		for (int i = 0; i < 301; i++) Engine.Step(1f); // PlayerPrefs every 180 s, the backup files every 300 s
		Assert.Equal("0|100|0", File.ReadAllText(bakPlayer));
		XPlayerController.actionMoney(50);
		XSave.instance.Save(); // PlayerPrefs only: now the newer store

		Start(dir);
		// 100 + 50 = 150: the newer PlayerPrefs store won over the backup's 100.
		Assert.Equal(150, Player.money);

		PlayerPrefs.SetString(XGameConsts.k_pp_key_player, "broken");
		PlayerPrefs.Save();
		Assert.True(Start(dir)); // the newer store throws: the backup files answer
		Assert.Equal(100, Player.money);

		File.Delete(prefsFile);
		Start(dir);
		// With playerprefs.json deleted, the backup files are the only store and give 100 again.
		Assert.Equal(100, Player.money);

		File.WriteAllText(bakPlayer, "broken");
		Assert.True(Start(dir)); // the backup throws, PlayerPrefs has nothing: fresh data
		Assert.Equal(0, Player.money);
		// Creating fresh data writes it back to the prefs file at once.
		Assert.Contains("\"pp_key_player\": \"0|0|0\"", File.ReadAllText(prefsFile));

		PlayerPrefs.SetString(XGameConsts.k_pp_key_player, "broken");
		PlayerPrefs.Save();
		Assert.False(Start(dir)); // both throw: reported, nothing created
	}

	[Fact]
	public void AStoreItsLoaderRejectsLendsNoValueToTheFallback()
	{
		string dir = HostRun.NewDataDir();
		EngineRun.NewEngine(dir);
		Directory.CreateDirectory(Path.Combine(dir, "save_bak"));
		File.WriteAllText(Path.Combine(dir, "save_bak", "k.sb"), "good");
		File.WriteAllText(Path.Combine(dir, "save_bak", "xsave_dt.sb"), "1");
		PlayerPrefs.SetString("k", "bad");
		PlayerPrefs.SetString("xsave_dt", "2"); // PlayerPrefs is the newer store and is tried first
		XSave.instance.Init();
		bool created = false;
		// The loader accepts only "good" for k. PlayerPrefs' "bad" is rejected first; the backup's
		// value must then answer alone, so nothing is created.
		Assert.True(XSave.instance.LoadAndCreate(() => XSave.instance.GetString("k") == "good" ? 0 : 1, () => created = true, () => { }));
		Assert.False(created);
		Assert.Equal("good", XSave.instance.GetString("k"));
	}

	[Fact]
	public void AnotherSaveVersionWipesTheSaveButKeepsThePlayerId()
	{
		string dir = HostRun.NewDataDir();
		Start(dir);
		string id = XPlayer.id;
		XPlayerController.actionMoney(100);
		XPlayerController.actionBigSave();
		// A different version key makes the next Start's CheckPpVersion wipe the save.
		PlayerPrefs.SetString(XGameConsts.k_pp_version_key, "0");
		PlayerPrefs.Save();

		Start(dir);
		Assert.Equal(id, XPlayer.id);
		Assert.Equal(id, PlayerPrefs.GetString(XGameConsts.k_pp_key_player_id));
		Assert.Equal(0, Player.money);
	}

	[Fact]
	public void SectionsStagesAndTheChapterPassAtTheTablesEnds()
	{
		string dir = HostRun.NewDataDir();
		Start(dir);
		var pc = XDataMgr.instance.GetPlayerChapter();
		// Jumping to the current stage and to a stage past the table both return -1.
		Assert.Equal(-1, XChapterController.actionJumpToStage(1, 1));
		Assert.Equal(-1, XChapterController.actionJumpToStage(1, 99));
		var stages = XStaticMgr.instance.GetStageTables(1);
		foreach (var stage in stages)
		{
			for (int section = 1; section <= stage.section_num; section++)
			{
				// Each pass moves on one section. After a stage's section_num passes, the next
				// stage begins at section 1.
				Assert.Equal((1, stage.stage, section, XPlayerChapter.STATE.STAY), (pc.chapter, pc.stage, pc.section, pc.stage_state));
				Assert.False(XChapterController.actionIsFinalFinal().isFinal);
				Assert.Equal(0, XChapterController.actionPassSection());
			}
		}
		// The last section of the last stage of the last chapter: both stay over, on the last stage.
		Assert.Equal((1, stages.Count, 1), (pc.chapter, pc.stage, pc.section));
		Assert.Equal((XPlayerChapter.STATE.OVER, XPlayerChapter.STATE.OVER), (pc.chapter_state, pc.stage_state));
		Assert.True(XChapterController.actionIsFinalFinal().isFinal);

		// Stage 1's reward adds 100 money and 50 exp to the fresh player, as the next assertion
		// checks.
		Assert.Equal("金钱,money,1,100|经验,exp,1,50", XChapterController.actionStageReward(1, 1, 3));
		Assert.Equal((50L, 100L), (Player.exp, Player.money));
		XChapterController.actionSaveFightData(3, 7, "c2", 5, new List<string> { "a", "b" }, new List<int> { 1, 2 },
			new Dictionary<string, int> { ["bomb"] = 2 }, new Dictionary<int, int> { [1] = 50 });
		XChapterController.actionSelectRogue();
		XSave.instance.Save();

		Start(dir);
		pc = XDataMgr.instance.GetPlayerChapter();
		// rogue_selected 1, set by actionSelectRogue, survives the restart along with the finished
		// chapter.
		Assert.Equal((1, stages.Count, XPlayerChapter.STATE.OVER, 1), (pc.chapter, pc.stage, pc.chapter_state, pc.rogue_selected));
		Assert.Equal((50L, 100L), (Player.exp, Player.money));
		var fight = XChapterController.actionLoadFightData();
		Assert.Equal((3, 7, "c2", 5), (fight.tili, fight.save_car_life, fight.save_car_id_2, fight.save_car_life_2));
		Assert.Equal(new[] { "a", "b" }, fight.save_ids);
		Assert.Equal(2, fight.items["bomb"]);
		Assert.Equal(50, fight.rouges[1]);
	}
}
