/*
 * Good-side car with its own AI component and a CarHp bar. Create adds XCarObjectAI and turns the
 * rotate child, MyStart adds the bar after the base setup, and MyUpdate keeps the bar 1.25 units
 * above the car. On death the car unregisters from the game and its bar and AI are removed. The
 * camera then shakes, the model explodes and the wreck child is left in the scene.
 */
using UnityEngine;

public class XCarObject : XBaseObject
{
    [HideInInspector]
    public XCarObjectMono mn;

    [HideInInspector]
    public Transform rotate;

    Transform dead;

    XCarObjectAI ai;


    CarHp hpbar;

    public static XCarObject Create(string sid, float x, float z, float angle)
    {
        XCarObject obj = base_Create<XCarObject>(sid,true,x, z,1);
        if (obj == null) { return null; }

        obj.ai = obj.gameObject.AddComponent<XCarObjectAI>();
        obj.rotate = obj.transform.Find("rotate");
        obj.rotate.localEulerAngles = new Vector3(0, angle, 0);
        return obj;
    }
    protected override void MyAwake()
    {
        base.MyAwake();
        mn = GetComponent<XCarObjectMono>();
        dead = transform.Find("rotate/dead");
    }
    protected override void MyStart()
    {
        base.MyStart();
        CreateLife();
    }
    protected override void MyUpdate()
    {
        base.MyUpdate();
        ShowHp();
    }

    protected override void MyOnDestroy()
    {
        base.MyOnDestroy();
    }

    protected override void MyOnDead()
    {
        base.MyOnDead();

        DestroyHp();
        XGame.instance?.RemoveCarObject(this);
        if (ai!=null) { Destroy(ai); ai = null; }
    }
    protected override void MyOnDeadAnim()
    {
        base.MyOnDeadAnim();
        float time = 0.5f;
        float move_time = 0.7f;
        XGameCameraShake.ShowPosShake(XGame.instance.mn.camshake, Camera.main, gameObject, time, move_time);
        // Same cap as for buildings: the explosion may not last longer than default_dead_time.
        if (mn.modelBoom != null && mn.modelBoom.after_destroy_time > sdata.default_dead_time)
        {
            mn.modelBoom.after_destroy_time = sdata.default_dead_time;
        }
        mn.modelBoom?.Explode();

        dead.gameObject.SetActive(true);
        dead.transform.SetParent(transform.parent);
    }

    void CreateLife()
    {
        GameObject hpObj = XTools.Clone("XUIs/fight/carHp");
        hpbar = hpObj.GetComponent<CarHp>();
    }
    void DestroyHp()
    {
        if (hpbar)
        {
            Destroy(hpbar.gameObject);
            hpbar = null;
        }
    }
    void ShowHp()
    {
        if (hpbar == null)
        {
            return;
        }
        Vector3 pos_v3 = new Vector3(transform.position.x, transform.position.y + 1.25f, transform.position.z);
        hpbar.ShowHp(hp, pos_v3);
    }

    /// <summary>
    /// After each non-lethal hit, the entry of mn.eggs at the remaining hp is hidden; for example,
    /// hp 2 hides eggs[2].
    /// </summary>
    protected override void OnDecHp(XBaseObject fromObj)
    {
        base.OnDecHp(fromObj);
        mn.eggs[hp].SetActive(false);
    }
}
