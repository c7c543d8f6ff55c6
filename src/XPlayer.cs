/*
 * Holds the player's experience, money and online time, stored in XSave as one '|'-joined string
 * under a single key and registered with XDataMgr on Create or Load. Static helpers compare a
 * stored save-format version and wipe all XSave data when a different one is found, and keep a
 * random 32-character player id in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

public class XPlayer {

	public long exp;
	public long money;
	public int online_time;
	public int online_dt;
	public static string id = "";

	public void Create () {
		this.exp = 0;
		this.money = 0;
		this.online_time = 0;
		this.online_dt = 0;
		XDataMgr.instance.SetPlayer (this);
	}

	public static XPlayer Load () {
		var key = XGameConsts.k_pp_key_player;
		var data = XSave.instance.GetString (key, "");
		if (string.IsNullOrEmpty (data)) {
			return null;
		}

		var my = new XPlayer ();
		var ary_my = data.Split ('|');
		int index = 0;
		my.exp = long.Parse (ary_my [index++]);
		my.money = long.Parse (ary_my [index++]);
		my.online_time = 0;
		my.online_dt = 0;
		// online_time is optional in the stored string, so data holding only exp and money still
		// loads, with online_time 0.
		if (index < ary_my.Length) {
			my.online_time = int.Parse (ary_my [index++]);
		}

		XDataMgr.instance.SetPlayer (my);
		return my;
	}

	public void Save () {
		var list = new List<object> ();
		list.Add (this.exp);
		list.Add (this.money);
		list.Add (this.online_time);

		var key = XGameConsts.k_pp_key_player;
		var data = string.Join<object> ("|", list);
		
		XSave.instance.SetString (key, data);
	}

	public static void CheckPpVersion () {
		var has_data = 0;
		var version = XSave.instance.GetString (XGameConsts.k_pp_version_key, "");
		// An empty stored version counts as a match, so data without a version is kept; only a
		// different version wipes everything.
		if (!string.IsNullOrEmpty(version) && !version.Equals(XGameConsts.k_pp_version_value)) {
			has_data = -1;
		}

		if (has_data != 0) {
			XSave.instance.DeleteAll ();
			version = "";
			// Rewrites XPlayer.id after the wipe; this keeps the id only if InitUuid has already
			// run, since id starts empty.
			PlayerPrefs.SetString(XGameConsts.k_pp_key_player_id, id);
			PlayerPrefs.Save();
		}
	}

	public static void SavePpVersion () {
		XSave.instance.SetString (XGameConsts.k_pp_version_key, XGameConsts.k_pp_version_value);
	}

	public static void InitUuid () {
		var id = PlayerPrefs.GetString(XGameConsts.k_pp_key_player_id, "");
		if (string.IsNullOrEmpty(id)) {
			id = XTools.CreateRandomCode(32);
			PlayerPrefs.SetString(XGameConsts.k_pp_key_player_id, id);
			PlayerPrefs.Save();
		}
		
		XPlayer.id = id;

		Debug.Log("player id:" + XPlayer.id);
	}

}
