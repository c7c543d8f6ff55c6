/*
 * Enemy-side building that can send out fighters. Create places it as non-good at level 1 and
 * turns its rotate child by the given angle. MyAwake attaches a spawner to mn's off_point when one
 * is set, and SpawnFightObj releases fighters from that point. On death it leaves the game's list
 * and adds a camera shake, an explosion and a wreck to the base death sequence.
 */
using UnityEngine;

public class XBaseBuildObject : XBaseObject
{

    [HideInInspector]
    public XBaseBuildObjectMono mn;

    XFightObjSpawn spawn;

    [HideInInspector]
    public Transform rotate;

    Transform dead;

    public bool needCreatePerson { get { return spawn != null; } }

    public static XBaseBuildObject Create(string sid, float x, float z, float angle)
    {
        XBaseBuildObject obj = base_Create<XBaseBuildObject>(sid, false, x, z, 1);
        if (obj == null) { return null; }

        obj.rotate = obj.transform.Find("rotate");
        obj.rotate.localEulerAngles = new Vector3(0, angle, 0);
        return obj;
    }
    protected override void MyAwake()
    {
        base.MyAwake();
        mn = GetComponent<XBaseBuildObjectMono>();
        dead = transform.Find("rotate/dead");

        if (mn!=null && mn.off_point!=null) {
            // The spawner gets this path prefix with a maximum of one path number.
            spawn = XFightObjSpawn.Create(mn.off_point, "Test/prefabs/paths/sws_path_enemy_spawn_", 1);
        }
    }
    protected override void MyStart()
    {
        base.MyStart();
    }
    protected override void MyUpdate()
    {
        base.MyUpdate();
    }

    protected override void MyOnDestroy()
    {
        base.MyOnDestroy();
    }

    protected override void MyOnDead()
    {
        base.MyOnDead();

        // The base MyOnDeadAnim also reaches this override, so every kind of death removes the
        // building from the game's list.
        XGame.instance?.RemoveBaseBuildObject(this);
    }

    protected override void MyOnDeadAnim()
    {
        base.MyOnDeadAnim();

        float time = 0.9f;
        float move_time = 0.9f;
        XGameCameraShake.ShowPosShake(XGame.instance.mn.camshake, Camera.main, gameObject, time, move_time);
        // Caps the explosion's after_destroy_time at default_dead_time, so it ends no later than
        // the normal destroy delay.
        if (mn.modelBoom != null && mn.modelBoom.after_destroy_time > sdata.default_dead_time) {
            mn.modelBoom.after_destroy_time = sdata.default_dead_time;
        }
        mn.modelBoom?.Explode();

        dead.gameObject.SetActive(true);
        // The wreck is moved out of this object so that destroying the building does not destroy
        // it too.
        dead.transform.SetParent(transform.parent);
    }

    public XFightObject SpawnFightObj(string sid, int soldier_lv, string carpath)
    {
        // Returns null when the building is dead, when the debug single-enemy flag is on and an
        // enemy already exists, or when there is no spawner. The fighter faces along the direction
        // from the building's centre to off_point.
        if (IsDead()) { return null; }
        if (XGameDebug.instance.is_only_one_enemy)
        {
            if (XGame.instance.badManS.Count > 0) {
                return null;
            }
        }
        if (spawn!=null) {
            Vector3 dir = (mn.off_point.transform.position - transform.position).normalized;
            XFightObject fight = spawn.Spawn(sid, false, soldier_lv, dir);
            fight.SetCarPath(carpath);
            XGame.instance.AddFightObject(fight);
            return fight;
        }
        return null;
    }
    public void LaterSpawnFightObj(string sid, int soldier_lv, float delay, string carpath, System.Action cb = null)
    {
        // cb runs after the spawn attempt even when nothing was spawned.
        this.Later(() =>
        {
            SpawnFightObj(sid, soldier_lv, carpath);
            cb?.Invoke();
        }, delay);
    }
}
