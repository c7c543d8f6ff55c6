/*
 * Places a short-lived blast trigger at a point and damages each object inside it at most once.
 * Create clones the table's prefab, stores the damage settings and calls Shoot, which only
 * positions it and plays the launch sound. Update removes the object once bomb_time has passed.
 * Triggers in the meantime damage opposing objects, and same-side objects as well when isZhongLi
 * is set.
 */
using System.Collections.Generic;
using UnityEngine;
/// 子弹
public class XZidanAoeObject : MonoBehaviour {
	public static XZidanAoeObject Create(string zidan_id, bool isGood,Vector3 to,int damage,string fromObjId,XBaseObject fromObj, bool isZhongLi = false){
		SZiDanTable table = XStaticMgr.instance.GetZiDan (zidan_id);
		if (table == null)
			return null;
		// 创建
		GameObject go = XTools.Clone (table.zidan_res);
		XZidanAoeObject com = go.AddComponent<XZidanAoeObject>();
		com.isGood = isGood;
		com.isZhongLi = isZhongLi;
		com.sdata = table;
		com.atk = damage;
		com.fromObjId = fromObjId;
		com.fromObjType = -1;
		// fromObj is kept only when fromObjId has an attribute table. Otherwise the damage source
		// passed to DecHp is null and fromObjType stays -1.
		SattributeTable fromObjT = XStaticMgr.instance.GetSattributeTable(fromObjId);
		if (fromObjT != null) {
			com.fromObjType = fromObjT.type;
			com.fromObj = fromObj;
		}
		com.Shoot (to);
		return com;
	}

	[HideInInspector]
	private Collider myCollider;//目标碰撞体
	//不同的对象，不同的子弹
	private bool isGood;
	private bool isZhongLi;
	private int atk;
	private bool isFlyIng;
	private float flyTime;
	private SZiDanTable sdata;
	private string fromObjId;
	private int fromObjType;
	private XBaseObject fromObj;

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
			float t = Time.deltaTime;
			flyTime += t;
			// On the first Update flyTime equals t, so the blast lasts at least two frames even
			// when bomb_time is 0. This gives the trigger time to fire.
			if (flyTime > t && flyTime > sdata.bomb_time) {
				DestroyMySelf ();
				return;
			}
		}
	}

	/// <summary>
	/// Holds the objects already damaged by this blast, so one that triggers again is not hit
	/// twice.
	/// </summary>
	List<XBaseObject> hitS = new List<XBaseObject> ();
	void MyOnTriggerEnter(Collider aCollider, Vector3 aHit){
		XBaseObject aita = XMapFinder.GetBaseObjectByCollider (!isGood, aCollider);
		if (isZhongLi && aita == null) {
			aita = XMapFinder.GetBaseObjectByCollider (isGood, aCollider);
		}
		if(aita != null && !hitS.Contains(aita)){
			//增加伤害百分比
			float add_atk_per = 0;
			int  add_atk = Mathf.CeilToInt(atk * add_atk_per);
			aita.DecHp (atk + add_atk, aHit
				,"爆炸",transform.position,fromObj);
			//播放音效
			XSoundSLimit.instance.PlaySpatial (sdata.hit_sound,transform.position);
			hitS.Add (aita);
		}
	}
	
	void DestroyMySelf(){
		Destroy (this.gameObject);
	}

	//射击
	public void Shoot(Vector3 target){
		transform.localPosition = target;
		isFlyIng = true;
		flyTime = 0;
		XSoundSLimit.instance.PlaySpatial (sdata.shoot_sound,transform.position);
	}

}
