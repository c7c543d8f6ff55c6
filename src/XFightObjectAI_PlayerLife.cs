/*
 * On death, aiming is dropped, which also unregisters LanLuHu for non-good units.
 */
using UnityEngine;

public partial class XFightObjectAI  {

	public void OnDecHp( XBaseObject fromObj ){ 

	}

	public void OnDead(){
		CancelShootObject ();
	}
}
