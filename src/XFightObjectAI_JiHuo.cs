/*
 * Lets the game's jiHuoObj override other modes for good units. It is returned only while alive
 * and within 50 units. While it exists, any other aim, run or carpath move is cancelled, so aiming
 * picks it next.
 */
using UnityEngine;

public partial class XFightObjectAI {

	XBaseObject GetJiHuoObj(){
		if (person.isGood == false) {
			return null;
		}
		XBaseObject jiHuoObj = XGame.instance.jiHuoObj;
		if (jiHuoObj == null) {
			return null;
		}
		if (jiHuoObj.IsDead ()) {
			return null;
		}
		if (Vector3.Distance (person.transform.position, jiHuoObj.transform.position) > 50) {
			return null;
		}
		return jiHuoObj;
	}

	void CheckJiHuoCancel(){
		XBaseObject jhObj = GetJiHuoObj ();
		if (jhObj == null) {
			if (isShootObject == true && isShootJiHuo == true) {
				CancelShootObject ();
			}
			return;
		}
		if( isShootObject == true &&  shootObject != jhObj ){
			CancelShootObject ();
		}
		CancelRunObject (true);
		CancelTargetToEnd (true);
	}


}
