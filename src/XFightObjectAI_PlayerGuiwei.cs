/*
 * Brings a guiwei unit back to guiwei_v3. An idle unit heads back once it is more than 0.7 units
 * away. A running unit heads back only once it is beyond sight_distance and runTime has expired.
 * Arrival force-cancels the return.
 */
using UnityEngine;

public partial class XFightObjectAI {

	void CheckGuiwei(){
		if (person.is_guiwei == false) {
			return;
		}
		if (isShootObject == true) {
			return;
		}
		if (isTargetToEnd == true) {
			return;
		}
		if (person.IsCanRun () == false) {
			return;
		}
		if (isTargetToGuiwei == true) {
			return;
		}
		float d = Vector3.Distance (person.transform.position, guiwei_v3);
		//正在乱跑。
		if (isRunObject == true) {
			if (d > person.sdata.sight_distance) {
				if (CancelRunObject (false) == true) {
					BeginGuiwei ();
				}
			}
		} else {
			if (d > 0.7f) {
				BeginGuiwei ();
			}
		}
	}

	void BeginGuiwei(){
		isTargetToGuiwei = true;
		InitRunTime ();
		person.SetTarget (guiwei_v3, delegate() {
			CancelGuiwei(true);
		});
	}

	bool CancelGuiwei( bool isForce = false ){
		if (isTargetToGuiwei == false) {
			// Returns true when the unit is not returning, so callers may proceed.
			return true;
		}
		if (isForce == false) {
			if (runTime > 0) {
				return false;
			}
		}
		isTargetToGuiwei = false;

		person.ClearTarget();
		return true;
	}


	//是否回守
	bool isTargetToGuiwei;
}
