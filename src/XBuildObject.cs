/*
 * Player-side building that starts at level 0 and creates a stationary soldier on its first
 * LevelUp. Create places it as good at lv 0 and rotates the whole object rather than a child.
 * MyAwake finds XBuildObjectMono and attaches a spawner with three path numbers when off_point is
 * set. It then opens the building UI and starts the idle animation. Later LevelUp calls are passed
 * on to the soldier, and the building's own lv rises only when that succeeds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class XBuildObject : XBaseObject
{
    [HideInInspector]
    public XBuildObjectMono mn;

    /// <summary>
    /// 出生路径
    /// </summary>
    XFightObjSpawn spawn;

    [HideInInspector]
    public string zuobi_soldier_id = "";

    [HideInInspector]
    public XFightObject mySoldier;

    public bool needCreatePerson { get { return spawn != null; } }

    public static XBuildObject Create(string sid, float x, float z, float angle)
    {
        return Create<XBuildObject>(sid, x, z, angle);
    }
    protected static XBuildObject Create<T>(string sid, float x, float z, float angle) where T:XBuildObject 
    {
        XBuildObject obj = base_Create<T>(sid,true, x, z, 0);
        if (obj == null) { return null; }

        obj.transform.localEulerAngles = new Vector3(0, angle, 0);
        return obj;
    }
    protected override void MyAwake()
    {
        base.MyAwake();
        mn = GetComponent<XBuildObjectMono>();

        if (mn!=null && mn.off_point!=null) {
            spawn = XFightObjSpawn.Create(mn.off_point, "Test/prefabs/paths/sws_path_enemy_spawn_Little_", 3);
        }
        CreateBuildUI();
        StartPlayEgg();//开始播放被动动画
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
    }

    public XFightObject SpawnFightObj(string sid, int path_num = 0)
    {
        if (spawn!=null) {
            Vector3 dir = (mn.off_point.transform.position - transform.position).normalized;
            // Uses the building's lv; a path_num of 0 lets the spawner pick a path number at
            // random.
            XFightObject fight = spawn.Spawn(sid, true, lv, dir, path_num);
            XGame.instance.AddFightObject(fight);
            return fight;
        }
        return null;
    }

    /// <summary>
    /// The soldier takes this building's container-local position and rotation and a run speed of
    /// 0, so it stays in place. It is stored in mySoldier for later level-ups.
    /// </summary>
    void CreateSoldier(string a_soldier_id, int a_soldier_lv=1) {
        Transform cont = XGame.instance.cur_container;
        Quaternion local_q = XTools.GetLocalRotationInContainer(transform, cont);
        Vector3 local_pos_v3 = XTools.GetLocalPositionInContainer(transform, cont);
        XFightObject fight = XObjectCreate.CreateBuildFight(this, a_soldier_id, local_pos_v3.x, local_pos_v3.z, local_q, a_soldier_lv);
        fight.SetRunSpeed(0);
        mySoldier = fight;
        XSound.PlaySpatial("XSounds/game/ji_born", transform.position);
    }
    /// <summary>
    /// 升级
    /// </summary>
    public bool LevelUp() {
        // At lv 0 a soldier id is chosen at random from the bs group, unless zuobi_soldier_id
        // overrides it; an empty group makes the call fail. From then on, each call needs
        // mySoldier.LevelUp to succeed before lv is raised.
        if (lv==0) {
            List<SBingZhongTable> sbings = XStaticMgr.instance.GetAllBingZhong("bs");
            if (sbings.Count == 0) { return false; }
            string soldier_id = sbings[XShaiZi.Range(0, sbings.Count)].id;
            if (!string.IsNullOrEmpty(zuobi_soldier_id))
            {//强制指定
                soldier_id = zuobi_soldier_id;
            }
            CreateSoldier(soldier_id, 1);
            mn.dan.SetActive(false);//不再呈现出可以孵化的状态
        }
        else
        {
            if (!mySoldier.LevelUp()) { return false; }
        }
        lv++;
        return true;
    }

    void CreateBuildUI()
    {
        XBuildSceneUi.Open(this);
    }

    /// <summary>
    /// The animator starts disabled and is enabled after a random 0.1 to 2 seconds, so the
    /// buildings fall out of step. The loop begins 3 seconds after that.
    /// </summary>
    void StartPlayEgg() {
        mn.ani.enabled = false;//表现初始状态，真实动画漏一点点相同的关键帧
        float later_time = Random.Range(0.1f, 2f);
        this.Later(() =>
        {
            mn.ani.enabled = true;//动画播放，两次间隔3到5秒
            this.Later(() =>
            {
                StartCoroutine(EggLoopPlay());
            }, 3);
        }, later_time);
    }
    /// <summary>
    /// Every 3 to 5 seconds mn.dan is switched off and on again; the loop ends once lv is above 0.
    /// </summary>
    IEnumerator EggLoopPlay()
    {
        while (true)
        {//循环
            float wait_time = Random.Range(3f, 5f);
            yield return new WaitForSeconds(wait_time);
            if (lv>0 ) { break; }
            mn.dan.SetActive(false);
            mn.dan.SetActive(true);
        }
    }

}
