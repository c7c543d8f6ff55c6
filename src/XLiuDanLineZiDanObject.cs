/*
 * Fires a lobbed shell that flies on a ballistic arc and, on landing or on touching an opposing
 * object, spawns the area blast named by its table's next_id at its current position. Create
 * clones the table's prefab, stores the shot settings and calls Shoot. Shoot applies random spread
 * and then PaoWu, which solves for a launch velocity. Update then steps PaoWuMove each frame under
 * gravity until the flight time runs out.
 */
using UnityEngine;
using UnityEngine.UI;
/// 子弹
public class XLiuDanLineZiDanObject : MonoBehaviour {

	/// <summary>
	/// Returns null when zidan_id has no table. Each call clones a fresh object, so g starts at 300
	/// for every shell.
	/// </summary>
	public static XLiuDanLineZiDanObject Create(string zidan_id, bool isGood,Vector3 from,Vector3 to,int damage,float zidan_sanshe_radius,string fromObjId,XBaseObject fromObj){
		SZiDanTable table = XStaticMgr.instance.GetZiDan (zidan_id);
		if (table == null)
			return null;
		// 创建
		GameObject go = XTools.Clone (table.zidan_res);
		XLiuDanLineZiDanObject com = go.AddComponent<XLiuDanLineZiDanObject>();
		com.isGood = isGood;
		com.sdata = table;
		com.atk = damage;
		com.zidan_sanshe_radius = zidan_sanshe_radius;
		com.fromObjId = fromObjId;
		com.fromObj = fromObj;

		com.Shoot (from,to);
		return com;
	}
	//不同的对象，不同的子弹
	private bool isGood;
	private int atk; 
	private float zidan_sanshe_radius;
	private bool isFlyIng;
	private float flyTime;
	private SZiDanTable sdata;
	[HideInInspector]
	private Collider myCollider;//目标碰撞体
	/// <summary>
	/// Gravity for this shell only. PaoWu rescales it once per shot from the thrower's attack
	/// distance.
	/// </summary>
	private float g = 300;
	private Vector3 speed;
	private float bullet_flying_time;
	private string fromObjId;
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
			flyTime += Time.deltaTime;
			if (flyTime > bullet_flying_time) {
				DestroyMySelf ();
				return;
			}
			PaoWuMove ();
		}
	}

	void DestroyMySelf(){
		// Landing ends the flight, so a second hit or the flight time before the deferred Destroy
		// spawns no second blast.
		isFlyIng = false;
		XZidanAoeObject.Create (sdata.next_id, isGood, transform.position,atk,fromObjId,fromObj);
		Destroy (this.gameObject);
	}

	//射击
	public void Shoot(Vector3 from,Vector3 to){
		transform.localPosition = from;
		// Flattening the aim point keeps the facing level. The arc is also solved to land at
		// height zero.
		to.y = 0;
		transform.LookAt (to);
		isFlyIng = true;
		flyTime = 0;
		to = SanShe (to);
		PaoWu (from,to);
		XSoundSLimit.instance.PlaySpatial (sdata.shoot_sound,transform.position);
	}

	private Vector3 SanShe(Vector3 to){
		float radius = zidan_sanshe_radius;
		if (radius <= 0)
			return to;
		Vector3 v2 = Random.insideUnitCircle * radius;
		Vector3 v3 = to;
		v3.x += v2.x;
		v3.z += v2.y;
		return v3;
	}

	void PaoWu(Vector3 from,Vector3 to){
		Vector3 v = to - from;
		v.y = 0;
		float flatDis = v.magnitude;
		float t = flatDis / sdata.bullet_flying_speed;
		if (fromObj != null) {
			//施放距离
			float dis = fromObj.sdata.attack_distance;
			// Throws beyond attack_distance shrink g and shorter throws grow it. For example, a
			// throw 2 units past the range gives g = 300 × 0.925² ≈ 256.7.
			g *= Mathf.Pow (0.925f,flatDis - dis);
		}
		if (t > 0) {
			// Solves from.y + viy·t − ½g·t² = 0 so the shell reaches ground level after t. For
			// example, from.y = 10, g = 300 and t = 1 give viy = 140, and 10 + 140 − 150 = 0. When
			// t is 0, speed keeps its old value and the first Update ends the flight at once.
			float viy = (0.5f * g * t * t - (from.y))/t; 
			//匀速直线运动
			speed = new Vector3 (v.x/t,viy,v.z/t);
		}
		bullet_flying_time = t;
	}

	void PaoWuMove(){
		// Gravity is applied before the step. Aiming at the next point keeps the model pointing
		// along its arc.
		speed.y -= g * Time.deltaTime;
		Vector3 p = speed * Time.deltaTime + transform.position;
		transform.LookAt (p);
		transform.position = p;
	}

	
	void MyOnTriggerEnter(Collider aCollider, Vector3 aHit){
		// Only colliders that resolve to the opposing side (!isGood) set off the blast. The
		// isFlyIng check stops a second trigger in the same frame.
		XBaseObject aita = XMapFinder.GetBaseObjectByCollider (!isGood, aCollider);
		if(aita != null && isFlyIng){
			DestroyMySelf ();
		}
	}



}
