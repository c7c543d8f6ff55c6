/*
 * Caps how many copies of one sound name play at once, at k_limit_num per name, using a shared
 * lazy singleton. limitS counts the live plays per name. Play and PlaySpatial hand XSound a finish
 * callback that calls Destroy to give the slot back. A PlayNoDestroy caller must call
 * Destroy(sound, name) itself, or that name's slot stays taken.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
/// 相同的音效只能播放N个
public class XSoundSLimit {
	private static XSoundSLimit instance_ = null;
	private const int k_limit_num = 2;
	public static XSoundSLimit instance {
		get {
			if (instance_ == null) {
				instance_ = new XSoundSLimit();
			}
			return instance_;
		}
	}
	Dictionary<string,int> limitS = new Dictionary<string, int>();

	public XSound PlayNoDestroy(string name) {
		if (string.IsNullOrEmpty (name))
			return null;
		int num = 0;
		if (limitS.ContainsKey (name)) {
			num = limitS [name];
		} else {
			limitS.Add (name, 0);
		}
		
		// The count rises only when XSound returns a sound, so a failed play uses no slot. Once 2
		// copies are live, a third request returns null.
		if (num < k_limit_num) {
			XSound o = XSound.PlayNoDestroy (name, 1f, true);
			if (o != null) {
				num++;
				limitS [name] = num;
			}
			return o;
		}
	
		return null;
	}
	/// <summary>
	/// Stops the sound if one is given and frees one slot. The count never drops below zero, and
	/// names never counted are ignored.
	/// </summary>
	public void Destroy(XSound sound,string name) {
		if (sound != null) {
			sound.ToDestroy ();
		}
		if (limitS.ContainsKey (name)) {
			int num = limitS [name];
			if (num > 0) {
				num--;
			}
			limitS [name] = num;
		}
	}

	public void Play(string name) {
		if (string.IsNullOrEmpty (name))
			return;
		int num = 0;
		if (limitS.ContainsKey (name)) {
			num = limitS [name];
		} else {
			limitS.Add (name, 0);
		}

		if (num < k_limit_num) {
			if (XSound.Play (name, 1f, () => {
				Destroy(null,name);
			}) != null) {
				num++;
				limitS [name] = num;
			}
		}
	}

	public void PlaySpatial(string name,Vector3 pos) {
		if (string.IsNullOrEmpty (name))
			return;
		int num = 0;
		if (limitS.ContainsKey (name)) {
			num = limitS [name];
		} else {
			limitS.Add (name, 0);
		}

		if (num < k_limit_num) {
			if (XSound.PlaySpatial (name,pos,1f,() => {
				Destroy(null,name);
			}, 1f, 3f) != null) {
				num++;
				limitS [name] = num;
			}
		}
	}
}
