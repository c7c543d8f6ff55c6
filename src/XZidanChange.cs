/*
 * Stretches a bullet's BoxCollider along its local z axis to cover the distance moved over the
 * last two frames, so a fast bullet cannot jump past a thin target between frames. Init starts the
 * tracking and Reset restores the original length. When the game debug flag is set, each frame
 * also leaves behind a static copy of the collider's object to show the path.
 */
using System.Collections.Generic;
using UnityEngine;
public class XZidanChange : MonoBehaviour {

	private BoxCollider myCollider;
	private float i_default_height;
	private Vector3 i_last_pos;
	private Vector3 i_last_last_pos;
	private float maxDis = 0f;
	private bool isInit = false;
	[HideInInspector]
	public bool isUpdate = false;
	void Awake(){
		myCollider = GetComponent<BoxCollider> ();
		i_default_height = myCollider.size.z;
	}

	public void Init(){
		isInit = true;
		i_last_pos = transform.position;
		i_last_last_pos = transform.position;
		maxDis = 0f;
		InitDebug ();
	}

	void Update(){
		if (isInit == false)
			return;
		// XZidanObject reads this flag to wait until the collider has been stretched at least once
		// before pooling the bullet.
		isUpdate = true;
		Vector3 v3 = transform.position;
		//算出两次差值
		float disOffset = Vector3.Distance (v3, i_last_last_pos);
		//更新两次数据
		i_last_last_pos = i_last_pos;
		i_last_pos = v3;
		//最大差值
		maxDis = Mathf.Max (disOffset, maxDis);
		//最大高度
		float height = Mathf.Max (i_default_height, maxDis);
		//创建
		Vector3 size = myCollider.size;
		size.z = height;
		myCollider.size = size;
		//位移
		v3 = myCollider.center;
		// Moving the centre back by half the added length keeps the front edge fixed. For example,
		// a default length of 1 stretched to 5 gives centre.z = -2 and a span of -4.5 to 0.5, the
		// same front edge as an unstretched box centred on zero.
		v3.z = (i_default_height - myCollider.size.z) / 2;
		myCollider.center = v3;
		UpdateDebug ();
	}

	/// <summary>
	/// Static, so shared by every bullet. Init on any bullet, or any frame with the debug flag off,
	/// removes all path copies.
	/// </summary>
	static List<GameObject> debug_zidan_path_list = new List<GameObject>();
	void InitDebug(){
		if (debug_zidan_path_list.Count > 0) {
			foreach (GameObject go in debug_zidan_path_list) {
				Destroy (go);
			}
			debug_zidan_path_list.Clear ();
		}
	}
	void UpdateDebug(){
		if (XGameDebug.instance.is_show_zidan_path == false) {
			InitDebug ();
			return;
		}
		// The copy is detached and loses its children and behaviours, so it stays where it is as a
		// snapshot of this frame's collider.
		GameObject go = XTools.Clone(myCollider.gameObject);
		go.name = "debug_zidan_path";
		Transform ts = go.transform;
		ts.SetParent (null);
		while (ts.childCount > 0) {
			Transform child = ts.GetChild (0);
			child.SetParent (null);
			Destroy(child.gameObject);
		}
		MonoBehaviour[] MonoBehaviourS = go.GetComponents<MonoBehaviour> ();
		foreach(MonoBehaviour mono in MonoBehaviourS){
			Destroy (mono);
		}
		debug_zidan_path_list.Add (go);
	}

	/// <summary>
	/// Stops the per-frame stretching and clears isUpdate before the bullet is pooled. Only the
	/// collider's length is restored here; the next Update sets its centre again.
	/// </summary>
	public void Reset(){
		isInit = false;
		isUpdate = false;
		Vector3 size = myCollider.size;
		size.z = i_default_height;
		myCollider.size = size;
	}

}
