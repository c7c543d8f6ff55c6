/*
 * Sends a unit along its carpath when it has one and no aim or run is active. At the end, the unit
 * plays steal and is removed.
 */
using UnityEngine;

public partial class XFightObjectAI {

	void CheckTargetToEnd(){
		if (string.IsNullOrEmpty(person.carpath) == true) {
			return;
		}
		if (isShootObject == true || isRunObject == true) {
			return;
		}
		if (person.IsCanRun () == false) {
			return;
		}

		if (isTargetToEnd == false) {
			BeginTargetToEnd ();
		}
	}

	void BeginTargetToEnd(){
		isTargetToEnd = true;
		InitRunTime ();
		person.SetTargetToEnd (OnTargetToEnd);
	}

	bool CancelTargetToEnd( bool isForce = false ){
		if (isTargetToEnd == false) {
			return true;
		}
		if (isForce == false) {
			if (runTime > 0) {
				return false;
			}
		}
		isTargetToEnd = false;
		// Cancelling this mode pauses the path move rather than clearing a target.
		person.PausePathMove (false);
		return true;
	}

	void OnTargetToEnd(){
		isTargetToEnd = false;
		// Setting isOut stops Update from running the AI again. After the steal clip's length,
		// SimDecHp(1) is called on the base car if one exists, the unit is destroyed, and an
		// effect spawns where it stood.
		isOut = true;
		game.RemoveFightObject (person);
		person.anim_CrossFade ("steal", 0.1f, 1f);
		this.Later (delegate() {
			XCarObject car = XGame.instance.baseCar;
			if(car != null){
				car.SimDecHp(1);
			}
			person.SimDestroy();
			XTools.ClonePoolEff("Test/prefabs/effects/ji_die_big").transform.position = transform.position;
		}, person.anim_time("steal"));
	}



	//是否回程
	bool isTargetToEnd;
}
