/*
 * Runs the player's automatic aiming. Each frame it fires on the nearest enemy within
 * attack_distance. Failing that, it turns toward an object within sight_distance; failing both, it
 * calls StartCtrlToward. Aiming and looking share one LookAtTarget's target: starting an aim
 * clears looking, and looking is skipped while aiming. IsLockTar reports whether either mode holds
 * a target.
 */
using System.Collections.Generic;
using UnityEngine;

public class XPlayerObjectAI : MonoBehaviour {

	XPlayerObject person;
	LookAtTarget iLookAt;
	void Awake(){
		person = GetComponent<XPlayerObject> ();
		iLookAt = gameObject.AddComponent<LookAtTarget> ();
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (game.isOverOrIng) {
			if (game.isOver == true) {
			}
			// This branch runs every frame while the game is over or ending, so the upper and
			// lower body are held in idle.
			CancelShootObject ();
			CancelLookatObject ();
			person.AnimUpperIdle ();
			person.AnimLowerIdle();
			return;
		}
		//shooting
		if (person.isShootIng ()) {
			return;
		}

		UpdateCheck ();
	}

	void UpdateCheck(){
		if (game.isOverOrIng) {
			return;
		}
		// Aiming is checked first, so the look check sees a freshly set isShootObject and skips.
		CheckShootObject (delegate() {
		});
		CheckLookatObject (delegate() {
		});
		CheckNoTar ();
	}

	void OnDestroy(){
		if (iLookAt != null) {
			GameObject.Destroy (iLookAt);
			iLookAt = null;
		}
	}

	void CheckShootObject( System.Action cancel_cb = null ){
		if (person.mn.fire_point == null) {
			return;
		}
		if (person.isShootIng()) {
			return;
		}
		// The nearest enemy is picked afresh every frame. A different enemy cancels and restarts
		// aiming, so the unit must face it again before firing.
		XBaseObject enemyObj = XMapFinder.GetNearestEnemy(person.transform.position, person.sdata.attack_distance);
		if (enemyObj == null || enemyObj.IsDead () == true) {
			CancelShootObject ();
			return;
		}
		if (enemyObj != shootObject) {
			CancelShootObject ();
			BeginShootObject (enemyObj);
		}
		if (isShootLookAt == false) {
			if (iLookAt.IsLookAt () == true) {
				isShootLookAt = true;
			}
		}
		if (isShootLookAt == true) {
			// Once facing, AddZidanNum is called every frame, even when Shoot returns false.
			if (person.Shoot (person.isGood, person.mn.fire_point, shootObject.myTargetV3, shootObject.sdata.type, shootObject)) {
				person.AnimUpperShoot ();
			}
			person.AddZidanNum ();
		}
	}

	void BeginShootObject( XBaseObject obj ){
		CancelLookatObject ();
		isShootObject = true;
		shootObject = obj;
		iLookAt.target = shootObject.transform;
		isShootLookAt = false;
		person.AnimUpperLookAt ();
	}

	void CancelShootObject(){
		if (isShootObject == false) {
			return;
		}
		isShootObject = false;
		shootObject = null;
		// No animation is reset here. Update's game-over branch handles idle.
		iLookAt.target = null;
	}

	//是否转换完成,
	bool isShootLookAt;
	//瞄准对象。
	XBaseObject shootObject;
	bool isShootObject;
	public bool IsLockTar {
		get {
			return iLookAt.target != null;
		}
	}




	bool isLookAtObject;
	XBaseObject lookatObject;
	List<XBaseObject> canNotSeeS = new List<XBaseObject>();

	void CheckLookatObject( System.Action cancel_cb = null ){
		if (isShootObject == true) {
			return;
		}
		if (person.mn.fire_point == null) {
			return;
		}
		if (isLookAtObject == false) {
			XBaseObject bo = null;
			float sight = person.sdata.sight_distance;
			bo = XMapFinder.findBaseObject (!person.isGood, person.myCollider, person.transform.position, sight, canNotSeeS);

			if (bo != null) {
				BeginLookatObject (bo);
			}
		} else {
			//重新判断目标是否已经超过攻击距离。
			bool isOver = false;
			if (lookatObject != null && lookatObject.transform != null) {
				float d = Vector3.Distance (person.transform.position, lookatObject.transform.position);
				// Looking keeps a target within the same radius it uses to find one, so the target
				// is dropped as soon as it passes sight_distance.
				float atk_dis = person.sdata.sight_distance;
				isOver = d > atk_dis;
			}
			if (lookatObject == null || lookatObject.IsDead () == true || isOver == true) {
				CancelLookatObject ();
				if (cancel_cb != null) {
					cancel_cb ();
				}
			}
		}
	}

	void BeginLookatObject( XBaseObject obj ){
		isLookAtObject = true;
		lookatObject = obj;
		iLookAt.target = lookatObject.transform;
		person.AnimUpperLookAt ();
	}

	void CancelLookatObject(){
		if (isLookAtObject == false) {
			return;
		}
		isLookAtObject = false;
		lookatObject = null;
		iLookAt.target = null;
	}

	void CheckNoTar(){
		// Called every frame: the person's own toward control is off while any target is held, and
		// back on otherwise.
		if ( isLookAtObject == true || isShootObject == true) {
			person.StopCtrlToward ();
		} else {
			person.StartCtrlToward ();
		}
	}

	public void OnDecHp( XBaseObject fromObj ){ 

	}

	XGame game{ get { return XGame.instance; } }
}
