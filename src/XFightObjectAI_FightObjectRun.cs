/*
 * Handles running toward an enemy when no carpath is set. It searches around the unit, or around
 * guiwei_v3 for guiwei units, and moves to the target's position. It hands over to aiming once
 * close enough, or once any enemy is within 70 percent of attack_distance.
 */
using UnityEngine;

public partial class XFightObjectAI {

	void CheckRunObject( System.Action cancel_cb = null ){
		//有路径，不能攻击物体。
		if (string.IsNullOrEmpty(person.carpath) == false) {
			return;
		}
		if (isShootObject == true) {
			return;
		}
		if (person.IsCanRun () == false) {
			return;
		}
		if (isRunObject == false) {
			XBaseObject bo = null;
			if (person.is_guiwei == false) {
				bo = XMapFinder.findBaseObject (!person.isGood, person.myCollider, person.transform.position, person.sdata.sight_distance);
			} else {
				bo = XMapFinder.findBaseObject (!person.isGood, person.myCollider, guiwei_v3, person.sdata.sight_distance);	
			}
			if (bo != null) {
				BeginRunObject (bo);
			}
		} else {
			if (runObject == null || runObject.IsDead () == true ) {
				// This cancel is non-forced, so it refuses while runTime is above zero and is
				// retried next frame.
				if ( CancelRunObject () == true) {
					//继续去打障碍物。
					if (cancel_cb != null) {
						cancel_cb ();
					}
				}
			} else {
				//到达对方身边了，或死亡
				if (Vector3.Distance (person.transform.position, runObject.transform.position) <= shootDistanceRun) {
					if ( CancelRunObject () == true) {
							//继续去打障碍物。
							if (cancel_cb != null) {
								cancel_cb ();
							}
						return;
					}
				}
				//打运动中障碍
				XBaseObject bo = XMapFinder.findBaseObject (!person.isGood, person.myCollider, person.transform.position, person.sdata.attack_distance * 0.7f);
				if (bo != null) {
					if ( CancelRunObject () == true) {
						BeginShootObject (bo);
					}
				}
			}
		}
	}

	void BeginRunObject( XBaseObject obj ){
		CancelGuiwei (true);
		CancelTargetToEnd (true);

		isRunObject = true;
		runObject = obj;
		// Picks a random stop distance: attack_distance 10 gives 7 to 8.5. The destination is the
		// target's position at this moment.
		shootDistanceRun = person.sdata.attack_distance * XShaiZi.Range (0.7f, 0.85f);
		InitRunTime ();
		person.SetTarget (runObject.transform.position, delegate() {
			CancelRunObject(true);
		});
	}

	bool CancelRunObject( bool isForce = false ){
		if (isRunObject == false) {
			// Returns true when nothing is running, so callers can go on to the next mode.
			return true;
		}
		if (isForce == false) {
			if (runTime > 0) {
				return false;
			}
		}
		isRunObject = false;
		runObject = null;

		person.ClearTarget ();
		return true;

	}



	//是否奔跑物体。
	bool isRunObject;
	XBaseObject runObject;
	float shootDistanceRun;
	float runTime;
}
