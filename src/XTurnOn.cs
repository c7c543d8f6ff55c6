/*
 * Keeps on/off flags by key as ints in a cache backed by XSave, through a lazily created shared
 * instance. IsOn loads a key from XSave with default 0 the first time, then uses the cache. Load
 * warms the cache for a list of keys. TurnOn and TurnOff set 1 or 0 and save it unless isSave is
 * false.
 */
using System.Collections.Generic;
using UnityEngine;

public class XTurnOn {
	static XTurnOn instance_;
	public static XTurnOn instance {
		get { 
			if(instance_ == null){
				instance_ = new XTurnOn();
			}
			return instance_;
		}
	}

	Dictionary<string, int> on_dic;
	public XTurnOn(){
		on_dic = new Dictionary<string, int> ();
	}

	public void Load( string[] saveKeys ){
		foreach (string k in saveKeys) {
			IsOn (k);
		}
	}

	public bool IsOn( string key ){
		if (on_dic.ContainsKey (key)) {
			// Any nonzero stored value counts as on.
			return on_dic [key] != 0;
		}
		int kv = GetInt(key);
		on_dic.Add (key, kv);
		return kv != 0;
	}

	public void TurnOn( string key, bool isSave = true ){
		if (on_dic.ContainsKey (key) == true) {
			on_dic [key] = 1;
		} else {
			on_dic.Add (key, 1);
		}

		if (isSave) {
			SetInt (key, 1);
		}
	}

	public void TurnOff( string key, bool isSave = true ){
		if (on_dic.ContainsKey (key) == true) {
			on_dic [key] = 0;
		} else {
			on_dic.Add (key, 0);
		}
		
		if (isSave) {
			SetInt (key, 0);
		}
	}







	int GetInt( string name, int a_default = 0){
		return XSave.instance.GetInt (name, a_default);
	}

	void SetInt( string name, int v ){
		XSave.instance.SetInt (name, v);
	}

}
