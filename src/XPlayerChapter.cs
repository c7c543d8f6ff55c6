/*
 * Holds the player's position as chapter, stage and section numbers, a STATE for the chapter and
 * the stage, flags for an attack in progress and for rogue selection, the mid-fight snapshot in
 * FightSaveData, and the chapter whose reward is next to show. Save flattens everything into one
 * '|'-joined string under one XSave key and Load parses it back field by field in the same order,
 * so both must change together. Create and Load register the instance with XDataMgr, where the
 * controller methods find it.
 */
using System.Collections.Generic;
using UnityEngine;

public class XPlayerChapter {

	/// <summary>
	/// States are saved as their int values, so reordering STAY, PASS and OVER changes the meaning
	/// of stored data.
	/// </summary>
	public enum STATE {
		STAY,
		PASS,
		OVER
	}

	public class FightSaveData {
		public int tili;
		public int save_car_life; // 保存的车体血量
		public string save_car_id_2; // 保存的第二个车体
		public int save_car_life_2; // 保存的第二个车体的血量
		public List<string> save_ids; // 保存的额外角色id
		public List<int> save_lifes; // 保存的额外角色血量
		public Dictionary<string, int> items; // 保存携带的道具
		public Dictionary<int, int> rouges; // 保存的永久受损 key:车类型 value:受损系数 100表示100%
		/// <summary>
		/// Every collection starts empty, so a fresh snapshot saves as empty lists and dictionaries
		/// rather than null.
		/// </summary>
		public FightSaveData () {
			save_ids = new List<string> ();
			save_lifes = new List<int> ();
			items = new Dictionary<string, int> ();
			rouges = new Dictionary<int, int> ();
		}
	}

	public int chapter;
	public int stage;
	public int section;
	public STATE chapter_state;
	public STATE stage_state;
	public int stage_attacking; // 是否正在打这个节点
	public FightSaveData fight_save_data; // 战斗中存档
	public int rogue_selected;	// 举行肉鸽选择开启选择界面

	public int chapter_show_reward;	// 奖励已领取到的那个章节

	public void Create () {
		this.chapter = 1;
		this.stage = 1;
		this.section = 1;
		this.chapter_state = STATE.STAY;
		this.stage_state = STATE.STAY;
		this.stage_attacking = 0;
		this.fight_save_data = new FightSaveData ();
		this.rogue_selected = 0;
		// Starts equal to chapter, so no chapter reward is reported until chapter 1 is passed.
		chapter_show_reward = 1;

		XDataMgr.instance.SetPlayerChapter(this);
	}

	public static XPlayerChapter Load () {
		var key = XGameConsts.k_pp_key_playerchapter;
		var data = XSave.instance.GetString (key, "");
		if (string.IsNullOrEmpty (data)) {
			return null;
		}

		var my = new XPlayerChapter ();
		var ary_my = data.Split ('|');
		// No field is optional: a string with fewer than the 18 fields Save writes makes an index
		// throw.
		int index = 0;
		my.chapter = int.Parse (ary_my [index++]);
		my.stage = int.Parse (ary_my [index++]);
		my.section = int.Parse (ary_my [index++]);
		my.chapter_state = (STATE)int.Parse (ary_my [index++]);
		my.stage_state =  (STATE)int.Parse (ary_my [index++]);
		my.stage_attacking = int.Parse (ary_my [index++]);
		my.fight_save_data = new FightSaveData ();
		my.fight_save_data.tili = int.Parse (ary_my [index++]);
		my.fight_save_data.save_car_life = int.Parse (ary_my [index++]);
		// Read as raw text, so this id must not contain '|' or every later field shifts.
		my.fight_save_data.save_car_id_2 = ary_my [index++];
		my.fight_save_data.save_car_life_2 = int.Parse (ary_my [index++]);
		my.fight_save_data.save_ids = XStrAry.Read (ary_my [index++], ",");
		my.fight_save_data.save_lifes = XStrAry.Read <int> (ary_my [index++], ",");
		// Each dictionary occupies two consecutive fields, which is why Save passes '|' as the
		// second separator to WriteKv.
		my.fight_save_data.items = XStrDict.ReadKv<string, int> (ary_my [index++], ary_my [index++], ",");
		my.fight_save_data.rouges = XStrDict.ReadKv<int, int> (ary_my [index++], ary_my [index++], ",");
		my.rogue_selected = int.Parse (ary_my [index++]);
		my.chapter_show_reward = int.Parse (ary_my [index++]);

		XDataMgr.instance.SetPlayerChapter(my);
		return my;
	}

	public void Save () {
		var list = new List<object> ();
		list.Add (this.chapter);
		list.Add (this.stage);
		list.Add (this.section);
		list.Add ((int)this.chapter_state);
		list.Add ((int)this.stage_state);
		list.Add (this.stage_attacking);
		// An empty snapshot is created if none is set, so the field count written stays fixed at
		// 18.
		if (this.fight_save_data == null) {
			this.fight_save_data = new FightSaveData ();
		}
		list.Add (this.fight_save_data.tili);
		list.Add (this.fight_save_data.save_car_life);
		list.Add (this.fight_save_data.save_car_id_2);
		list.Add (this.fight_save_data.save_car_life_2);
		list.Add (XStrAry.Write (this.fight_save_data.save_ids, ","));
		list.Add (XStrAry.Write (this.fight_save_data.save_lifes, ","));
		list.Add (XStrDict.WriteKv (this.fight_save_data.items, ",", "|"));
		list.Add (XStrDict.WriteKv (this.fight_save_data.rouges, ",", "|"));
		list.Add (this.rogue_selected);
		list.Add (this.chapter_show_reward);

		var key = XGameConsts.k_pp_key_playerchapter;
		var data = string.Join<object> ("|", list);

		XSave.instance.SetString (key, data);
	}
}
