/*
 * Opens or closes a door by whether any enemy is within 1.2 units of myTrnas, checked every frame.
 * The state records which animation was last started, so each door animation is played once per
 * change and not on every frame.
 */
using UnityEngine;

public enum DOOR_STATE{
	closeed,//初始状态
	open,	//打开状态
	opened,	//已打开状态
	close,	//关闭状态
}

public class Door : MonoBehaviour {

	[HideInInspector]
	public DOOR_STATE state;
	public Transform myTrnas;
	Animator doorani;
	DOOR_STATE lastState;

	// Use this for initialization
	void Start () {
		state = DOOR_STATE.closeed;
		doorani = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
		XBaseObject enemy = XMapFinder.GetNearestEnemy(myTrnas.position,1.2f);
		OpenOrClose (enemy != null);
	}

	void OpenOrClose(bool open)
	{
		if (open) {
			if (state == DOOR_STATE.closeed || state == DOOR_STATE.close) {
				OpenDoor ();
			}
		} else {
			if (state == DOOR_STATE.opened || state == DOOR_STATE.open) {
				CloseDoor ();
			}
		}
	}

	void OpenDoor()
	{
		doorani.Play ("open",0,0);
		state = DOOR_STATE.open;
	}

	void CloseDoor()
	{
		doorani.Play ("close",0,0);
		state = DOOR_STATE.close;
	}
}
