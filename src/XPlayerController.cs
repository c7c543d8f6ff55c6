/*
 * Entry points for loading, creating and saving the player and chapter data, changing money and
 * experience, tracking online time and applying reward and unlock strings. actionBigSave is the
 * full save: it folds elapsed online time into the player, writes player and chapter data, stores
 * the format version and flushes XSave. A reward string is a '|'-separated list of entries, each
 * four ','-separated parts whose first names money or experience and whose fourth is the amount.
 */
using UnityEngine;

public class XPlayerController {

	public static int actionLoad () {
		var my = XPlayer.Load ();
		if (my == null) {
			return -1;
		}
		// The chapter is loaded only after the player; with no player the method returns -1
		// without touching chapter data.
		XChapterController.actionLoadChapter ();
		return 0;
	}

	public static int actionCreate () {
		var my = new XPlayer ();
		my.Create ();
		my.Save ();
		XChapterController.actionCreateChapter ();
		XPlayer.SavePpVersion ();
		return 0;
	}

	public static int actionBigSave () {
		var my = XDataMgr.instance.GetPlayer ();
		if (my == null) {
			return -1;
		}
		XPlayerController.actionOffline ();
		my.Save ();
		XChapterController.actionBigSave ();
		XPlayer.SavePpVersion ();

		// Save preference
		XSave.instance.Save ();
		return 0;
	}

	public static int actionFixData () {
		return 0;
	}
	// 获取经验
	public static int actionExp (long exp, bool isSave = true) {
		var my = XDataMgr.instance.GetPlayer ();
		if (my == null) {
			return -1;
		}
		// Only positive amounts are added; zero and negatives return -1.
		if (exp <= 0) {
			return -1;
		}
		
		my.exp += exp;
		if (isSave) {
			my.Save ();
		}
		return 0;
	}

	public static int actionMoney (long money, bool isSave = true) {
		var my = XDataMgr.instance.GetPlayer ();
		if (my == null) {
			return -1;
		}
		if (money == 0) {
			return -1;
		}

		// 不能成为负数
		if (money < 0) {
			// Example: with money 50, -80 returns -1 and leaves 50, while -50 brings it to 0.
			if (my.money + money < 0) {
				return -1;
			}
		}

		my.money += money;
		if (isSave) {
			my.Save ();
		}


		return 0;
	}

	public static int actionOnline () {
		var my = XDataMgr.instance.GetPlayer ();
		if (my == null) {
			return -1;
		}

		var tick = XTime.TimeStamp;

		// online_dt is the timestamp of the last check and 0 after actionOffline, so the first
		// call after start or offline only records the time; later calls add the gap.
		if (my.online_dt > 0 && my.online_dt < tick) {
			// 有过在线记录, 计算 = 现在 - 上次
			var s = tick - my.online_dt;

			my.online_time += s;
		}
		my.online_dt = tick;

		return 0;
	}

	/// <summary>
	/// Adds time up to now and then clears online_dt, so time before the next actionOnline is not
	/// counted.
	/// </summary>
	private static int actionOffline () {
		var my = XDataMgr.instance.GetPlayer ();
		if (my == null) {
			return -1;
		}

		actionOnline ();

		my.online_dt = 0;

		return 0;
	}

	public static int actionAddRewardsByRewardString (string rewards, bool isBigSave = false) {
		if (!string.IsNullOrEmpty(rewards)) {
			var allReward = XStrAry.Read (rewards, "|");
			foreach (var oneReward in allReward) {
				actionAddReward (oneReward);
			}
		}
		// The full save runs even when rewards is empty.
		if (isBigSave) {
			actionBigSave ();
		}
		return 0;
	}

	public static int actionAddReward (string rewardStr) {
		if (string.IsNullOrEmpty (rewardStr)) {
			return -1;
		}
		var reward = XStrAry.Read (rewardStr, ",");
		// Entries without exactly four parts, or with an unknown first part, return -1; a
		// non-numeric amount makes long.Parse throw. isSave is false, so the change is written by
		// the caller's full save.
		if (reward.Count != 4) {
			return -1;
		}

		switch (reward [0]) {
		case "金钱":
			return actionMoney (long.Parse (reward [3]), false);
		case "经验":
			return actionExp (long.Parse (reward [3]), false);
		}

		return -1;
	}

	public static int actionUnlockByUnlockString (string unlocks, bool isBigSave = false) {
		if (!string.IsNullOrEmpty(unlocks)) {
			var allUnlock = XStrAry.Read (unlocks, "|");
			foreach (var oneUnlock in allUnlock) {
				actionUnlockSys (oneUnlock);
			}
		}
		if (isBigSave) {
			actionBigSave ();
		}
		return 0;
	}

	public static int actionUnlockSys (string unlockStr) {
		if (string.IsNullOrEmpty (unlockStr)) {
			return -1;
		}
		var unlock = XStrAry.Read (unlockStr, ",");
		// Unlock entries need three parts; only the switch type acts, turning on the name in the
		// second part, and any other type still returns 0.
		if (unlock.Count != 3) {
			return -1;
		}

		switch (unlock [0]) {
		case "开关":
			XTurnOn.instance.TurnOn (unlock [1], true);
			break;
		}

		return 0;
	}
}
