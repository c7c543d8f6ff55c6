/*
 * Drives the player's progress through chapter, stage and section numbers held in the
 * XPlayerChapter that XDataMgr returns, moving to a next number only where the static section,
 * stage or chapter table has an entry for it. Passing a section cascades upward: the last section
 * of a stage passes the stage, and the last stage of a chapter passes the chapter, each level
 * going from STAY to PASS to OVER and back to STAY for the next unit. Methods return 0 on success
 * and -1 when no chapter data is loaded or a lookup fails; the data* classes carry that code
 * beside their result flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class XChapterController {

	public class dataCheckNeedPass {
		public int ret;
		public int is_need_pass;
	}

	public class dataPass {
		public int ret;
		public int is_pass;
	}

	public class dataFinal {
		public int ret;
		public bool isFinal;
	}

	public static int actionLoadChapter () {
		XPlayerChapter.Load ();
		return 0;
	}

	public static int actionCreateChapter () {
		var my = new XPlayerChapter ();
		my.Create ();
		my.Save ();
		return 0;
	}


	public static int actionBigSave () {
		var my = XDataMgr.instance.GetPlayerChapter ();
		if (my != null) {
			my.Save ();
		}
		return 0;
	}

	/// <summary>
	/// On the last section this resets section to 1, clears stage_attacking, marks the stage PASS
	/// and passes it; otherwise section only grows by one, e.g. section 3 becomes 4 when a section
	/// 4 table exists. If passing the stage fails, the method returns -1 without calling Save here.
	/// </summary>
	public static int actionPassSection () {
		var my = XDataMgr.instance.GetPlayerChapter ();
		if (my == null) {
			return -1;
		}

		var data_final = XChapterController.actionIsFinalSection ();
		if (data_final.ret < 0) {
			return -1;
		}
		if (data_final.isFinal) {
			my.section = 1;
			my.stage_attacking = 0;
			my.stage_state = XPlayerChapter.STATE.PASS;

			if (XChapterController.actionPassStage ().ret < 0) {
				return -1;
			}
		} else {
			my.section += 1;
		}

		// Cleared on both branches so the flag set by actionSelectRogue does not carry into the
		// next section.
		my.rogue_selected = 0;

		my.Save ();
		return 0;
	}

	public static dataCheckNeedPass actionCheckNeedPassStage () {
		var data = new dataCheckNeedPass ();
		// Returns ret 0 whenever chapter data is loaded; is_need_pass keeps its default of 0.
		data.ret = -1;

		var my = XDataMgr.instance.GetPlayerChapter ();
		if (my == null) {
			return data;
		}

		var stage_state = my.stage_state;

		data.ret = 0;
		return data;
	}

	/// <summary>
	/// Needs stage_state PASS and a stage table for the current chapter and stage. A non-final
	/// stage grows by one and returns to STAY with is_pass 1. On the final stage the chapter is
	/// passed; if another chapter follows, stage restarts at 1 in STAY, otherwise stage_state stays
	/// OVER and is_pass stays 0.
	/// </summary>
	public static dataPass actionPassStage () {
		var data = new dataPass ();
		data.ret = -1;

		var my = XDataMgr.instance.GetPlayerChapter ();
		if (my == null) {
			return data;
		}
		var stage_state = my.stage_state;
		if (stage_state != XPlayerChapter.STATE.PASS) {
			return data;
		}

		var table = XStaticMgr.instance.GetStageTable (my.chapter, my.stage);
		if (table == null) {
			return data;
		}

		var stage_final = XChapterController.actionIsFinalStage ();
		if (stage_final.ret < 0) {
			return data;
		}

		// Set to OVER first; it stays OVER only on the last stage of the last chapter, which
		// actionIsFinalFinal checks for.
		my.stage_state = XPlayerChapter.STATE.OVER;

		if (stage_final.isFinal) {
			my.chapter_state = XPlayerChapter.STATE.PASS;
			XChapterController.dataPass chapter_pass = XChapterController.actionPassChapter ();
			if (chapter_pass.ret < 0) {
				return data;
			}
			// is_pass is 0 only on the last chapter, which leaves both stage_state and
			// chapter_state at OVER, the pair actionIsFinalFinal tests.
			if (chapter_pass.is_pass > 0) {
				my.stage = 1;
				my.stage_state = XPlayerChapter.STATE.STAY;
				data.is_pass = 1;
			}
		} else {
			my.stage += 1;
			my.stage_state = XPlayerChapter.STATE.STAY;
			data.is_pass = 1;
		}
		// This full save writes the player, then the chapter data through actionBigSave below,
		// then flushes XSave.
		XPlayerController.actionBigSave ();

		data.ret = 0;
		return data;
	}

	// 每通关一关给的基础奖励
	public static string actionStageReward (int chapter, int stage, int last_win_section) {
		var table = XStaticMgr.instance.GetStageTable (chapter, stage);
		if (table == null) {
			return string.Empty;
		}

		string reward = table.reward;

		XPlayerController.actionAddRewardsByRewardString (reward, true);

		return reward;
	}

	/// <summary>
	/// is_need_pass is 1 unless chapter_state is PASS.
	/// </summary>
	public static dataCheckNeedPass actionCheckNeedPassChapter () {
		var data = new dataCheckNeedPass ();
		data.ret = -1;

		var my = XDataMgr.instance.GetPlayerChapter ();
		if (my == null) {
			return data;
		}

		bool state_pass = my.chapter_state == XPlayerChapter.STATE.PASS ? true : false;

		data.ret = 0;
		data.is_need_pass = state_pass ? 0 : 1;
		return data;
	}

	/// <summary>
	/// Runs only when chapter_state is PASS. A non-final chapter advances by one and returns to
	/// STAY with is_pass 1; the last chapter stays OVER with is_pass 0, which actionPassStage uses
	/// to decide whether to restart stage numbering.
	/// </summary>
	public static dataPass actionPassChapter () {
		var data = new dataPass ();
		data.ret = -1;

		var my = XDataMgr.instance.GetPlayerChapter ();
		if (my == null) {
			return data;
		}

		if (my.chapter_state != XPlayerChapter.STATE.PASS) {
			return data;
		}

		var chapter_final = XChapterController.actionIsCurFinalChapter ();
		if (chapter_final.ret < 0) {
			return data;
		}

		my.chapter_state = XPlayerChapter.STATE.OVER;

		if (!chapter_final.isFinal) {
			my.chapter += 1;
			my.chapter_state = XPlayerChapter.STATE.STAY;
			data.is_pass = 1;
		} else {
			data.is_pass = 0;
		}

		XPlayerController.actionBigSave ();

		data.ret = 0;
		return data;
	}

	/// <summary>
	/// A chapter is final when no chapter table exists for chapter + 1; ret is -1 if the current
	/// chapter has no table. Example: with tables for chapters 1 to 5, chapter 5 gives isFinal
	/// true.
	/// </summary>
	public static dataFinal actionIsCurFinalChapter () {
		var data = new dataFinal ();
		data.ret = -1;

		var my = XDataMgr.instance.GetPlayerChapter ();
		if (my == null) {
			return data;
		}

		if (XStaticMgr.instance.GetChapterTable (my.chapter) == null) {
			return data;
		}

		data.isFinal = XStaticMgr.instance.GetChapterTable (my.chapter + 1) == null;
		data.ret = 0;

		return data;
	}

	/// <summary>
	/// Same test one level down: the stage is final when the current chapter has no stage table for
	/// stage + 1.
	/// </summary>
	public static dataFinal actionIsFinalStage () {
		var data = new dataFinal ();
		data.ret = -1;

		var my = XDataMgr.instance.GetPlayerChapter ();
		if (my == null) {
			return data;
		}

		if (XStaticMgr.instance.GetStageTable (my.chapter, my.stage) == null) {
			return data;
		}

		data.isFinal = XStaticMgr.instance.GetStageTable (my.chapter, my.stage + 1) == null;
		data.ret = 0;

		return data;
	}

	/// <summary>
	/// Section counterpart, keyed by chapter, stage and section.
	/// </summary>
	public static dataFinal actionIsFinalSection () {
		var data = new dataFinal ();
		data.ret = -1;

		var my = XDataMgr.instance.GetPlayerChapter ();
		if (my == null) {
			return data;
		}

		if (XStaticMgr.instance.GetSectionTable (my.chapter, my.stage, my.section) == null) {
			return data;
		}

		data.isFinal = XStaticMgr.instance.GetSectionTable (my.chapter, my.stage, my.section + 1) == null;
		data.ret = 0;

		return data;
	}

	/// <summary>
	/// True only after the last stage of the last chapter is passed, when actionPassStage and
	/// actionPassChapter both leave their state at OVER.
	/// </summary>
	public static dataFinal actionIsFinalFinal () {
		var data = new dataFinal ();
		data.ret = -1;

		var my = XDataMgr.instance.GetPlayerChapter ();
		if (my == null) {
			return data;
		}

		data.isFinal = my.stage_state == XPlayerChapter.STATE.OVER && my.chapter_state == XPlayerChapter.STATE.OVER;
		data.ret = 0;

		return data;
	}

	/// <summary>
	/// Restarts the current stage at section 1 and clears stage_attacking and rogue_selected;
	/// chapter, stage, states and fight data are untouched.
	/// </summary>
	public static int actionResetSection () {
		var my = XDataMgr.instance.GetPlayerChapter ();
		if (my == null) {
			return -1;
		}
		my.section = 1;
		my.stage_attacking = 0;
		my.rogue_selected = 0;
		my.Save ();
		return 0;
	}

	public static int actionAttackStage () {
		var my = XDataMgr.instance.GetPlayerChapter ();
		if (my == null) {
			return -1;
		}
		my.stage_attacking = 1;
		my.Save ();
		return 0;
	}

	/// <summary>
	/// Each list and dictionary is copied, so later changes by the caller do not reach the stored
	/// snapshot; a null collection makes its constructor throw. With isSave false the data stays in
	/// memory until some later Save.
	/// </summary>
	public static int actionSaveFightData (int tili, int car_life, string car_id_2, int car_life_2, List<string> ids, List<int> lifes, Dictionary<string, int> items, Dictionary<int, int> rouges, bool isSave = true) {
		var my = XDataMgr.instance.GetPlayerChapter ();
		if (my == null) {
			return -1;
		}

		var data = my.fight_save_data;
		data.tili = tili;
		data.save_car_life = car_life;
		data.save_car_id_2 = car_id_2;
		data.save_car_life_2 = car_life_2;
		data.save_ids = new List<string> (ids);
		data.save_lifes = new List<int> (lifes);
		data.items = new Dictionary<string, int> (items);
		data.rouges = new Dictionary<int, int> (rouges);

		if (isSave) {
			my.Save ();
		}

		return 0;
	}

	/// <summary>
	/// Returns the live object, not a copy, so edits by the caller change what the next Save
	/// writes.
	/// </summary>
	public static XPlayerChapter.FightSaveData actionLoadFightData () {
		var my = XDataMgr.instance.GetPlayerChapter ();
		if (my == null) {
			return null;
		}

		return my.fight_save_data;
	}

	public static int actionSelectRogue (bool isSave = true) {
		var my = XDataMgr.instance.GetPlayerChapter ();
		if (my == null) {
			return -1;
		}

		my.rogue_selected = 1;
		if (isSave) {
			my.Save ();
		}

		return 0;
	}

	/// <summary>
	/// Returns 1 while chapter_show_reward is below chapter; e.g. chapter 3 with
	/// chapter_show_reward 1 leaves chapters 1 and 2 to show.
	/// </summary>
	public static int actionIsNeedShowChapterReward () {
		var data = XDataMgr.instance.GetPlayerChapter ();
		if (data == null) {
			return -1;
		}
		if (data.chapter > data.chapter_show_reward) {
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Grants the reward of chapter chapter_show_reward and then advances it by one, so rewards go
	/// out one chapter per call, in order, up to but not including the current chapter. The grant
	/// runs a full save before the counter itself is saved.
	/// </summary>
	public static int actionShowNextChapterReward () {
		var data = XDataMgr.instance.GetPlayerChapter ();
		if (data == null) {
			return -1;
		}
		if (data.chapter_show_reward >= data.chapter) {
			return -1;
		}

		var table = XStaticMgr.instance.GetChapterTable (data.chapter_show_reward);
		if (table == null) {
			return -1;
		}
		XPlayerController.actionAddRewardsByRewardString (table.reward, true);

		data.chapter_show_reward += 1;
		data.Save ();
		return 0;
	}

	/// <summary>
	/// Moves only forward: to a later chapter, or a later stage in the current chapter, and only if
	/// that stage has a section 1 table. Example: at chapter 2 stage 3, (2,3) and (1,9) are refused
	/// while (2,4) or (3,1) pass when their tables exist. States and stage_attacking are left as
	/// they were.
	/// </summary>
	public static int actionJumpToStage (int chapter, int stage) {
		var data = XDataMgr.instance.GetPlayerChapter ();
		if (data == null) {
			return -1;
		}

		if (chapter < data.chapter) {
			return -1;
		}
		if (chapter == data.chapter && stage <= data.stage) {
			return -1;
		}

		if (XStaticMgr.instance.GetSectionTable (chapter, stage, 1) == null) {
			return -1;
		}

		data.chapter = chapter;
		data.stage = stage;
		data.section = 1;
		data.Save ();
		return 0;
	}
}
