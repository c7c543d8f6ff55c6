/*
 * Runs a fighter's AI. After a jump and an initial path move, the unit becomes active and stores
 * where it stopped as guiwei_v3. From then on, each frame it picks among four modes: aiming,
 * running to an object, following carpath to its end, or returning to guiwei_v3. The modes share
 * flags across the partial files, and UpdateCheck's call order sets their priority.
 */
using UnityEngine;

public partial class XFightObjectAI : MonoBehaviour {

	XFightObject person;
	LookAtTarget iLookAt;

	void Awake(){
		person = GetComponent<XFightObject> ();
		iLookAt = gameObject.AddComponent<LookAtTarget> ();
	}

	// Use this for initialization
	void Start () {
		person.AnimJump (delegate() {
			
			person.StartPathMove(delegate () {
				isBirth = true;
				if (!person.IsCanRun()){
					person.EnableNavMeshCut(true);
				}
				guiwei_v3 = person.transform.position;
				UpdateCheck();
			});
		});
	}
	
	// Update is called once per frame
	void Update () {
		if (game.isOverOrIng) {
			if (game.isOver == true) {
				// This passes true only on the first game-over frame, and only if the unit was not
				// yet active. isBirth is then set, so later frames pass false.
				person.PausePathMove (!isBirth);
				isBirth = true;
			}
			CancelShootObject ();
			CancelRunObject (true);
			CancelTargetToEnd (true);
			CancelGuiwei (true);
			return;
		}
		if (isBirth == false) {
			return;
		}
		if (isOut == true) {
			return;
		}
		//shooting
		if (person.isShootIng ()) {
			return;
		}
		if (person.isAddZidanNum ()) {
			return;
		}

		UpdateCheck ();
		UpdateRunTime ();
	}

	bool isBirth;
	bool isOut;
	//guiwei
	Vector3 guiwei_v3;

	void UpdateCheck(){
		if (game.isOverOrIng) {
			return;
		}
		CheckJiHuoCancel ();
		CheckShootObject (delegate() {
			CheckShootObject();
		});
		CheckRunObject (delegate() {
			//继续去打障碍物。
			CheckShootObject();
		});
		CheckTargetToEnd ();
		CheckGuiwei ();
	}

	void OnDestroy(){
		if (iLookAt != null) {
			GameObject.Destroy (iLookAt);
			iLookAt = null;
		}
	}




	XGame game{ get { return XGame.instance; } }
}
