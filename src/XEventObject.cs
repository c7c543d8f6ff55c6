/*
 * Base for map event objects. On awake it caches the event component and the child Animator. It
 * hooks a click callback when the event component asks for one, and on death it removes itself
 * from the game's event list. Subclasses override OnClick and use the animation, click-ban and
 * body helpers.
 */
using UnityEngine;

public class XEventObject : XBaseObject {

	public XEventObjectMono mn;
	//动画
	Animator anim;
	//禁止点击模型状态。
	bool isBanClick;

	protected static XEventObject Create<T>( string sid, float x , float z, float angle )where T:XEventObject{
		T re = base_Create<T> (sid,false, x, z,1);
		if (re == null) {
			return null;
		}
		re.transform.localEulerAngles = new Vector3 (0, angle, 0);
		return re;
	}

	protected override void MyAwake ()
	{
		base.MyAwake ();
		mn = GetComponent<XEventObjectMono> ();
		anim = GetComponentInChildren<Animator> (true);
	}

	protected override void MyStart ()
	{
		base.MyStart ();
		if (mn.isClick == true) {
			// The handler ignores clicks while the object is dead, while clicks are banned, or
			// once the game is over or ending.
			XTouch.OnClick(myCollider, delegate () {
				if (IsDead()) {
					return;
				}
				if (isBanClick) {
					return;
				}
				if( XGame.instance.isOverOrIng == true ){
					return;
				}
				OnClick();
			});
		}
	}


	protected override void MyOnDead ()
	{
		base.MyOnDead ();
		XGame.instance.RemoveEventObject (this);
	}

	protected void anim_Play(string stateName, float speed = 1)
	{
		anim.speed = speed;
		anim.Play(stateName);
	}

	protected void anim_CrossFade(string stateName, float normalizedTransitionDuration = 0.1f, float speed = 1)
	{
		anim.speed = speed;
		anim.CrossFade(stateName, normalizedTransitionDuration);
	}

	/// <summary>
	/// Called with no argument, this lifts the ban, because is_ban defaults to false.
	/// </summary>
	protected void BanClick( bool is_ban = false ){
		if (isBanClick == is_ban) {
			return;
		}
		isBanClick = is_ban;
	}

	protected virtual void OnClick(){
		Debug.Log ("XEventObject.OnClick");

	}

	/// <summary>
	/// leave dead body.
	/// </summary>
	protected void LeaveDeadBody(){
		// Always takes child 0, because each reparent shrinks childCount. The moved children
		// survive if this object is destroyed.
		while (transform.childCount > 0) {
			transform.GetChild(0).SetParent(transform.parent);
		}
	}

	protected void HideBody( bool is_hide = true ){
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild (i).gameObject.SetActive (!is_hide);
		}
	}
}
