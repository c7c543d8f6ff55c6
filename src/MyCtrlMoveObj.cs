/*
 * Moves the object from the fight joystick each frame while control is allowed. OnMove builds a
 * point one joystick-axis step from the current position. When toward-control is on, LookAt turns
 * toward that point and transform.LookAt then faces it. Lerp then moves part of the way there.
 */
using UnityEngine;

public class MyCtrlMoveObj : MonoBehaviour {

	[HideInInspector]
	public bool isMoving = false;

	bool ctrlToward = false;
	public float rot_to_dir_speed = 360;
	/// <summary>
	/// This also refreshes isMoving as a side effect, so isMoving is false whenever the UI or the
	/// joystick is missing.
	/// </summary>
	bool IsETCMove(){
		if (XMainFightUi.instance == null) {
			isMoving = false;
			return false;
		}
		XFightJoystick joystick = XMainFightUi.instance.fightJoystick();
		isMoving = joystick != null && joystick.IsMoving();
		return isMoving;
	}
	Vector3 dir;

	public void SetSpeed(float speed){
		move_speed = speed;
	}

	public float GetSpeed(){
		return move_speed;
	}

	float move_speed = 1;

	public void SetCtrlToward( bool ctrl ){
		if (ctrlToward != ctrl) {
			Debug.Log ("SetCtrlToward:" + ctrl );
			ctrlToward = ctrl;
		}
	}

	void LookAt (){
		if (ctrlToward == false) {
			return;
		}
		// A copy of the target is flattened to y = 0 before the angle is measured; dir keeps its height.
		Vector3 to = dir;
		to.y = 0;
		float rotAngle = Vector3.Angle (transform.forward, to);
		float rotFactor = Vector3.Cross(transform.forward, to).y >= 0 ? 1F : -1F;
		// The turn per frame is capped: at 360 deg/s and 0.02 s it is at most 7.2 degrees. The
		// sign of the cross product's y picks the turn direction.
		rotAngle = Mathf.Min (rot_to_dir_speed * Time.deltaTime, Mathf.Abs (rotAngle));
		transform.Rotate(transform.up, rotAngle * rotFactor, Space.World);
	}

	bool canCtrl;
	public bool CanCtrlObj {
		get {
			return canCtrl;
		}
		set {
			canCtrl = value;
		}
	}

	// Use this for initialization
	void Awake () {
		isMoving = false;
		ctrlToward = false;
		canCtrl = true;
	}

	void Start () {
		
	}

	void Update () {
		OnMove ();
	}

	void OnMove(){
		if (canCtrl == false) {
			return;
		}
		if (IsETCMove () == false) {
			return;
		}
		XFightJoystick joystick = XMainFightUi.instance.fightJoystick();
		float x = joystick.ETCJoystick.axisX.axisValue;
		float z = joystick.ETCJoystick.axisY.axisValue;
		if (z != 0 || x != 0) {
			dir.x = transform.position.x + x;
			dir.y = transform.position.y;
			dir.z = transform.position.z + z;

			LookAt ();

			if (ctrlToward == true) {
				transform.LookAt(dir);
			}
			// Each frame it covers the fraction deltaTime*move_speed of the way to dir. With axis
			// (1,0), speed 1 and 0.02 s, that is 0.02 units.
			transform.position = Vector3.Lerp(transform.position, dir, Time.deltaTime * move_speed);
		}
	}



}
