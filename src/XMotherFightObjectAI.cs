/*
 * Drives a mother unit's hatching of littles, and removes any XFightObjectAI on the same object.
 * It becomes active 1.167 s after start, already marked ready, then checks the littleS slots each
 * frame. A dead little enters the ready state and starts a sound kept in bieSound. An empty slot
 * while ready starts StartFuHua, which refills the empty slots and then clears both flags for the
 * next cycle.
 */
using UnityEngine;

public class XMotherFightObjectAI : MonoBehaviour {

	XMotherFightObject person;

	void Awake(){
		person = GetComponent<XMotherFightObject> ();

		XFightObjectAI xai = GetComponent<XFightObjectAI> ();
		if (xai != null) {
			GameObject.Destroy (xai);
		}
	}

	// Use this for initialization
	void Start () {
		this.Later (delegate() {
			isBirth = true;
			readyIng = true;
		}, 1.167f);
	}
	bool isBirth;
	
	// Update is called once per frame
	void Update () {
		if (game.isOverOrIng) {
			return;
		}
		if (isBirth == false) {
			return;
		}
		UpdateCheckFuHua ();
	}

	bool readyIng;
	bool fuhuaIng;
	GameObject bieSound;

	void UpdateCheckFuHua(){
		if (fuhuaIng == false) {
			// This is computed before the ready check, so readying and hatching can both start in
			// the same frame.
			bool mNull = FindNullLittle() >= 0;
			if (FindDeadLittle() == true && readyIng == false) {
					readyIng = true;
					person.AnimShootReady ();
					if (bieSound == null) {
						XSound xs = XSound.PlayNoDestroySpatial ("XSounds/game/egg_bie", transform);
						if (xs) {
							bieSound = xs.gameObject;
						}
					}
			}
			if (mNull == true && readyIng == true) {
				fuhuaIng = true;
				StartFuHua();
			}
		}
	}

	int FindNullLittle(){
		int re = -1;
		for (int i = 0; i < person.littleS.Count; i++) {
			if (person.littleS [i] == null) {
				return i;
			}
		}
		return re;
	}

	bool FindDeadLittle(){

		for (int i = 0; i < person.littleS.Count; i++) {
			XLittleFightObject lit = person.littleS [i];
			if (lit != null && lit.IsDead ()) {
				return true;
			}
		}
		return false;
	}



	public void StartFuHua(){
		person.AnimMotherShoot ();
		if (bieSound != null) {
			GameObject.Destroy (bieSound);
		}

		this.Later (delegate() {
			for (int i = 0; i < person.littleS.Count; i++) {
				XLittleFightObject lit = person.littleS [i];
				int fi = i;
				if (lit == null) {
					// Each empty slot i is spawned with i + 1. A failed spawn leaves the slot null
					// for the next cycle.
					XFightObject xfo = person.build.SpawnFightObj("s4", fi + 1 );
					person.littleS[i] = xfo == null ? null : xfo.GetComponent<XLittleFightObject>();
				}
			}
			this.Later (delegate() {
				readyIng = false;
				fuhuaIng = false;
			}, 0.01f);

		}, 0.833f);
		this.Later (delegate() {
			XSound.PlaySpatial("XSounds/game/egg_over", transform.position);
		}, 0.333f);
	}



	void OnDestroy(){

	}

	XGame game{ get { return XGame.instance; } }
}
