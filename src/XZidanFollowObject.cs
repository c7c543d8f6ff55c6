/*
 * Fires a homing bullet that steers every frame toward one chosen object's myTargetV3 and hurts
 * only that object. Create takes a pooled instance for the table's prefab, or clones a new one,
 * then calls Reset and Shoot. Update aims and moves it, and returns it to the pool once the target
 * is null or dead. A trigger on the target's collider applies damage and the hit sound, then pools
 * the bullet.
 */
using UnityEngine;
/// 子弹
public class XZidanFollowObject : MonoBehaviour {

	public static XZidanFollowObject Create(string zidan_id,Vector3 from,XBaseObject toObj,int damage,string fromObjId, XBaseObject fromObj){
		SZiDanTable table = XStaticMgr.instance.GetZiDan (zidan_id);
		if (table == null)
			return null;
		// The pool key includes the prefab name, so a popped instance always has the right model.
		string key = k_pool_key + table.zidan_res;
		XZidanFollowObject com = XPoolMgr.instance.Pop<XZidanFollowObject> (key);
		if (com == null) {
			// 创建
			GameObject go = XTools.Clone (table.zidan_res);
			com = go.AddComponent<XZidanFollowObject> ();
		}
		com.Reset (table,damage,fromObjId,fromObj);
		com.Shoot (from,toObj);
		return com;
	}

	[HideInInspector]
	private Collider myCollider;//目标碰撞体
	//不同的对象，不同的子弹
	private int atk;
	private float speed;
	private bool isFlyIng;
	private SZiDanTable sdata;
	private string fromObjId;
	private int fromObjType;
	private XBaseObject fromObj;
	private const string k_pool_key = "pool_XZidanFollowObject_";

	void Awake(){
		myCollider = GetComponent<Collider> (); 
		ColliderListener.Listen (myCollider).MyTriggerEnter = MyOnTriggerEnter; 
	}
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		//自动飞行
		if (isFlyIng) {
			// The target is checked before moving, so a bullet whose target dies mid-flight is
			// pooled without dealing damage.
			if (toObj == null || toObj.IsDead ()) {
				DestroyMySelf ();
				return;
			}
			Vector3 toObjOffsetV3 = toObj.myTargetV3;
			float dis = Vector3.Distance (transform.position,toObjOffsetV3);
			if (dis > 0) {
				transform.LookAt (toObjOffsetV3);
				// Each step is capped at the remaining distance, so the bullet does not overshoot.
				// For example, speed 20 over 0.05 s gives a step of 1, but a target 0.4 away is
				// reached in a 0.4 step.
				transform.Translate (Vector3.forward * Mathf.Min (Time.deltaTime * speed,dis));
			}
		}
	}

	/// <summary>
	/// Re-activates a pooled object and clears all per-shot state. toObj is nulled so nothing
	/// chases a stale target before Shoot sets a new one.
	/// </summary>
	public void Reset(SZiDanTable sdata,int damage,string fromObjId, XBaseObject fromObj){
		gameObject.SetActive (true);
		this.sdata = sdata;
		atk = damage;
		isFlyIng = false;
		this.fromObjId = fromObjId;
		this.fromObjType = -1;
		SattributeTable fromObjT = XStaticMgr.instance.GetSattributeTable(fromObjId);
		if (fromObjT != null) {
			this.fromObjType = fromObjT.type;
		}
		this.fromObj = fromObj;
		toObj = null;
	}
		
	void MyOnTriggerEnter(Collider aCollider, Vector3 aHit){
		// Both sides are searched, so side does not matter. Colliders that do not belong to toObj
		// are passed through.
		XBaseObject targetObject = XMapFinder.GetBaseObjectByCollider (false, aCollider);
		if (targetObject == null) {
			targetObject = XMapFinder.GetBaseObjectByCollider (true, aCollider);
		}
		if(targetObject == toObj){
			//增加伤害百分比
			float add_atk_per = 0;
			int  add_atk = Mathf.CeilToInt(atk * add_atk_per);
			// The damage percentage is 0, so the damage equals atk. The table's type is passed
			// along as the damage kind.
			targetObject.DecHp (atk + add_atk, aHit,sdata.type, transform.position,fromObj);
			//播放音效
			XSoundSLimit.instance.PlaySpatial (sdata.hit_sound,transform.position);
			DestroyMySelf ();
		}
	}

	void DestroyMySelf(){
		// The object is deactivated before it is pushed, so a pooled bullet stops updating and
		// triggering until Reset enables it again.
		gameObject.SetActive (false);
		XPoolMgr.instance?.Push<XZidanFollowObject> (k_pool_key + sdata.zidan_res, this);
	}

	private XBaseObject toObj;
	//射击
	public void Shoot(Vector3 from,XBaseObject toObj){
		this.toObj = toObj;
		// toObj must not be null here; its target point sets the first facing.
		Vector3 v3 = toObj.myTargetV3;
		transform.localPosition = from;
		transform.LookAt (v3);
		speed = sdata.bullet_flying_speed;
		isFlyIng = true;
		XSoundSLimit.instance.PlaySpatial (sdata.shoot_sound,transform.position);
	}

}
