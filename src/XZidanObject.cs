/*
 * Fires a straight-moving, pooled bullet with optional random spread, piercing and multi-hit
 * modes. Create pops or clones an instance, then Reset clears its per-shot state and Shoot aims it
 * and sets its flight time from distance and speed. Update moves it forward until that time is
 * spent. It is then pooled through LaterDestroyMySelf, which waits until the attached XZidanChange
 * has stretched the collider at least once. MyOnTriggerEnter applies damage and decides whether
 * the bullet ends, pierces or keeps going.
 */
using System.Collections.Generic;
using UnityEngine;
/// 子弹
public class XZidanObject : MonoBehaviour {

	public static XZidanObject Create(string zidan_id, bool isGood,Vector3 from,Vector3 to,int damage,float zidan_sanshe_radius,string fromObjId, XBaseObject fromObj,bool isOnlyOnce = true,bool isZhongLi = false){
		SZiDanTable table = XStaticMgr.instance.GetZiDan (zidan_id);
		if (table == null)
			return null;
		string key = k_pool_key + table.zidan_res;
		XZidanObject com = XPoolMgr.instance.Pop<XZidanObject> (key);
		if (com == null) {
			// 创建
			GameObject go = XTools.Clone (table.zidan_res);
			com = go.AddComponent<XZidanObject> ();
			// XZidanChange is added only to fresh clones. Pooled instances keep the one they
			// already have.
			com.change = go.AddComponent<XZidanChange> ();
		}
		com.Reset (table, isGood, damage, zidan_sanshe_radius, fromObjId, fromObj, isOnlyOnce, isZhongLi);
		com.Shoot (from, to);
		return com;
	}

	[HideInInspector]
	private Collider myCollider;//目标碰撞体
	//不同的对象，不同的子弹
	private bool isGood;
	private bool isZhongLi;
	private bool isOnlyOnce;
	private int atk;
	private float zidan_sanshe_radius;
	private float speed;
	private bool isFlyIng;
	private float flyTime;
	private SZiDanTable sdata;
	private XZidanChange change;
	private XBaseObject chuantouHit;//穿透攻击的对象
	private string fromObjId;
	private int fromObjType;
	private XBaseObject fromObj;
	private const string k_pool_key = "pool_XZidanObject_";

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
			transform.Translate (Vector3.forward * Time.deltaTime * speed);
			flyTime += Time.deltaTime;
			if (flyTime > bullet_flying_time) {
				// Clearing the flag first stops further movement while LaterDestroyMySelf may
				// still be waiting.
				isFlyIng = false;
				LaterDestroyMySelf ();
				return;
			}
		}
	}

	public void Reset(SZiDanTable sdata,bool isGood,int damage,float zidan_sanshe_radius,string fromObjId, XBaseObject fromObj,bool isOnlyOnce,bool isZhongLi){
		gameObject.SetActive (true);
		this.isGood = isGood;
		this.isZhongLi = isZhongLi;
		this.isOnlyOnce = isOnlyOnce;
		this.sdata = sdata;
		atk = damage;
		this.zidan_sanshe_radius = zidan_sanshe_radius;
		isFlyIng = false;
		chuantouHit = null;
		this.fromObjId = fromObjId;
		this.fromObjType = -1;
		SattributeTable fromObjT = XStaticMgr.instance.GetSattributeTable(fromObjId);
		if (fromObjT != null) {
			this.fromObjType = fromObjT.type;
		}
		this.fromObj = fromObj;
		// hitS is cleared so a reused bullet can hit objects its previous shot already damaged.
		hitS.Clear ();
		change?.Reset ();
	}
		
	List<XBaseObject> hitS = new List<XBaseObject> ();
	void MyOnTriggerEnter(Collider aCollider, Vector3 aHit){
		XBaseObject aita = XMapFinder.GetBaseObjectByCollider (!isGood, aCollider);
		if (isZhongLi && aita == null) {
			aita = XMapFinder.GetBaseObjectByCollider (isGood, aCollider);
		}
		// Without isZhongLi only opposing objects count. Objects already in hitS are ignored.
		if(aita != null && !hitS.Contains(aita)){
			//增加伤害百分比
			float add_atk_per = 0;
			int  add_atk = Mathf.CeilToInt(atk * add_atk_per);
			aita.DecHp (atk + add_atk, aHit,sdata.type, transform.position,fromObj);
			//播放音效
			XSoundSLimit.instance.PlaySpatial (sdata.hit_sound,transform.position);
			//射中穿透对象。
			if (aita.sdata.type.Equals ((int)XFightObjectType.HERO) && sdata.type.Equals ("穿透") && chuantouHit == null) {
				//chuantouHit应用于穿透计算
				chuantouHit = aita;
				float deltaPer = 0.5f;
				atk = Mathf.Max(Mathf.RoundToInt(atk * deltaPer),1);
			} else if (isOnlyOnce) {
				DestroyMySelf ();
			} else {
				hitS.Add (aita);
			}
		}else {
			// When no damageable object is found, a single-hit bullet still ends on a collider
			// that XMapFinder.IsMnColliderByCollider accepts.
			if (isOnlyOnce && XMapFinder.IsMnColliderByCollider (aCollider)) {
				DestroyMySelf ();
			}
		}
	}

	void DestroyMySelf(){
		gameObject.SetActive (false);
		XPoolMgr.instance?.Push<XZidanObject> (k_pool_key + sdata.zidan_res, this);
	}


	/// <summary>
	/// Re-polls every 0.001 s until the collider has been stretched, then pools the bullet. Without
	/// XZidanChange it pools at once.
	/// </summary>
	void LaterDestroyMySelf(){
		if (change == null || change.isUpdate) {
			//纠正后再销毁
			DestroyMySelf ();
		} else {
			//多加一刻
			this.Later (() => {
				LaterDestroyMySelf();
			},0.001f);
		}
	}

	private float bullet_flying_time;
	//射击
	public void Shoot(Vector3 from,Vector3 to){
		to = SanShe (from,to);
		transform.localPosition = from;
		transform.LookAt (to);
		speed = sdata.bullet_flying_speed;
		float disOffset = Vector3.Distance (from, to);
		// With a known thrower, the flight covers at least attack_distance plus 1. For example, a
		// target 3 away with attack_distance 5 flies 6 units, which at speed 12 takes 0.5 s.
		if (fromObj != null) {
			//施放距离
			float dis = fromObj.sdata.attack_distance;
			if (disOffset < dis) {
				disOffset = dis;
			}
			disOffset++;
		}
		bullet_flying_time = disOffset / speed;
		isFlyIng = true;
		flyTime = 0;
		change?.Init ();
		XSoundSLimit.instance.PlaySpatial (sdata.shoot_sound,transform.position);
	}

	/// <summary>
	/// Uses the transform as a temporary frame at the origin facing the shot direction. It steps
	/// sideways by v2.x and upward by v2.y in that local frame, so the spread lies across the line
	/// of fire. Shoot then moves the bullet to from, which undoes this temporary position.
	/// </summary>
	private Vector3 SanShe(Vector3 from, Vector3 to){
		
		float radius = zidan_sanshe_radius;
		if (radius <= 0)
			return to;
		// 随机方向
		Vector3 v2 = Random.insideUnitCircle * radius;
		transform.position = Vector3.zero;
		//子弹速度方向
		Vector3 v3 = to - from;
		transform.LookAt (v3);
		//水平旋转
		transform.Translate(Vector2.right * v2.x);
		transform.Translate(Vector2.up * v2.y);
		//计算后位置
		return to + transform.position;
	}
}
