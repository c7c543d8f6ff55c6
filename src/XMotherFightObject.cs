/*
 * A "bs3" good unit with an empty path resource that carries an extra XMotherFightObjectAI, a link
 * to its XBuildObject and three slots for little units. Its successful level-ups cascade to every
 * little unit still alive, and its extra AI is destroyed on death after the base death handling.
 */
using System.Collections.Generic;
using UnityEngine;

public class XMotherFightObject : XFightObject
{
    public List<XLittleFightObject> littleS = new List<XLittleFightObject>();
    public XBuildObject build;
    XMotherFightObjectAI motherAi;

    public static XFightObject Create(float x, float z, Quaternion rot_world, int lv)
    {
        var ret = Create<XMotherFightObject>("", "bs3", true, x, z, rot_world, lv);
        if(ret == null) { return null; }
        (ret as XMotherFightObject).motherAi = ret.gameObject.AddComponent<XMotherFightObjectAI>();
        return ret;
    }
    protected override void MyAwake()
    {
        base.MyAwake();
        // Three null slots are made so littleS can be filled by index; entries stay null until
        // assigned.
        for (int i = 0; i < 3; i++)
        {
            littleS.Add(null);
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
        if (motherAi != null)
        {
            Destroy(motherAi);
            motherAi = null;
        }
    }
    protected override void MyOnDeadAnim()
    {
        base.MyOnDeadAnim();
    }

    public void AnimMotherShoot()
    {
        anim_CrossFade("shoot", 0.1f, 1f);
    }
    public void AnimShootReady()
    {
        anim_CrossFade("shoot_ready", 0.1f, 1f);
    }

    public override bool LevelUp()
    {
        var ret = base.LevelUp();
        // Little units level up only when the mother's own level-up succeeded; empty or dead slots
        // are skipped and each little unit's result is ignored.
        if (ret)
        {
            foreach (var l in littleS)
            {
                if (l != null && !l.IsDead())
                {
                    l.LevelUp();
                }
            }
        }
        return ret;
    }
}
