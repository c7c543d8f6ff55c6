/*
 * Handles the aiming mode. It picks a target, turns to it through LookAtTarget, fires once facing
 * it, and drops it when it dies or moves away. Begin and Cancel keep these in step: isShootObject,
 * shootObject, the look target, NavMeshCut and the game's LanLuHu registration.
 */
using UnityEngine;

public partial class XFightObjectAI {

	void CheckShootObject( System.Action cancel_cb = null ){
		if (person.mn.fire_point == null) {
			return;
		}

		if (isRunObject == true) {
			return;
		}

		if (isShootObject == false) {
			XBaseObject bo = null;
			XBaseObject jhObj = GetJiHuoObj ();
			if (jhObj != null) {
				bo = jhObj;
				isShootJiHuo = true;
			} else {
				// Runners search a smaller radius than they keep. With attack_distance 10, they
				// pick targets within 8.5 but hold them up to 11.
				float attack_distance = person.sdata.attack_distance;
				if (person.IsCanRun ()) {
					attack_distance *= 0.85f;
				}
				bo = XMapFinder.findBaseObject (!person.isGood, person.myCollider, person.transform.position, attack_distance);
			}

			if (bo != null) {
				BeginShootObject (bo);
			}
		} else {
			//重新判断目标是否已经超过攻击距离。
			bool isOver = false;
			if (shootObject != null && shootObject.transform != null) {
				float d = Vector3.Distance (person.transform.position, shootObject.transform.position);
				float atk_dis = person.sdata.attack_distance * 1.1f;
				isOver = d > atk_dis;
			}
			if (shootObject == null || shootObject.IsDead () == true || isOver == true) {
				// Dropping a target waits for any shot in progress and for isAddZidanNum to clear,
				// so the cancel can land on a later frame.
				if (person.isShootIng () == true) {
					return;
				}
				person.AddZidanNum ();
				if (person.isAddZidanNum () == true) {
					return;
				}

				CancelShootObject ();
				if (cancel_cb != null) {
					cancel_cb ();
				}
			} else {
				if (isShootLookAt == false) {
					if (iLookAt.IsLookAt () == true) {
						isShootLookAt = true;
					}
				}
				if (isShootLookAt == true) {
					// Fires only after LookatTarget has reported facing once. From then on,
					// AddZidanNum runs every frame whether or not Shoot succeeded.
					if (person.Shoot (person.isGood, person.mn.fire_point, shootObject.myTargetV3, shootObject.sdata.type, shootObject)) {
						person.AnimShoot ();
					}
					person.AddZidanNum ();
				}
			}
		}
	}

	//是否瞄准
	bool isShootObject;
	//是否转换完成,
	bool isShootLookAt;
	bool isShootJiHuo;
	//瞄准对象。
	XBaseObject shootObject;

	void BeginShootObject( XBaseObject obj ){
		// Both cancels are non-forced, so aiming does not start while runTime is still above zero.
		if (CancelGuiwei (false) == false) {
			return;
		}
		if (CancelTargetToEnd (false) == false) {
			return;
		}


		isShootObject = true;
		shootObject = obj;
		iLookAt.target = shootObject.transform;
		isShootLookAt = false;
		person.AnimLookAt ();
		if (person.IsCanRun ()) {
			person.EnableNavMeshCut (true);
		}
		if (person.isGood == false) {
			game.AddLanLuHu (shootObject);
		}
	}

	void CancelShootObject(){
		if (isShootObject == false) {
			return;
		}
		// The old target is kept locally because shootObject is cleared before RemoveLanLuHu
		// receives it.
		XBaseObject oldShootObject = shootObject;
		isShootObject = false;
		isShootJiHuo = false;
		shootObject = null;

		iLookAt.target = null;
		person.AnimIdle ();
		if (person.IsCanRun ()) {
			person.EnableNavMeshCut (false);
		}
		if (person.isGood == false) {
			game.RemoveLanLuHu (oldShootObject);
		}
	}
}
