/*
 * A fight unit that moves either along a spline path or toward an A* target, and keeps its
 * Animator, bullet objects, level avatar and emotes in step with that state. Create<T> builds the
 * unit, gives the A* mover the move speed, makes a spline path from path_res and adds the AI and
 * avatar. MyUpdate then plays run or idle as movement starts or stops, and pushes speed changes to
 * both movers. Path moves report back through one stored callback, which onPathComplete runs once
 * and clears along with path. Death removes the unit from XGame, stops its path and target and
 * destroys its AI.
 */
using DG.Tweening;
using MoreMountains.NiceVibrations;
using System;
using UnityEngine;

public class XFightObject : XBaseObject
{
    [HideInInspector]
    public XFightObjectMono mn;
    /// <summary>
    /// Added in MyAwake; besides moving to targets it holds the run speed that IsCanRun,
    /// runSpeedPer and MyUpdate read.
    /// </summary>
    MyAStarObj myAStar;
    Animator anim;
    XFightObjectAI ai;
    /// <summary>
    /// True once run has been started; anim_Play and anim_CrossFade reset it, so after any other
    /// animation MyUpdate starts run again on the next frame if the unit is still moving.
    /// </summary>
    bool isRunIng;

    float defaultX;

    [HideInInspector]
    public SWS_SplineMove path;
    [HideInInspector]
    public bool isPathRun;
    /// <summary>
    /// One-shot callback for the current path move, set by StartPathMove and run by onPathComplete.
    /// </summary>
    Action pathMoved;
    [HideInInspector]
    public string carpath;

    /// <summary>
    /// Added to the car path end point; SetCarPath rolls x and z within ±0.3 each time.
    /// </summary>
    public Vector3 carpath_random_offset = Vector3.zero;
    private readonly float carpath_random_offset_x = 0.3f;
    private readonly float carpath_random_offset_z = 0.3f;

    bool isAddZidanNumLast;

    [HideInInspector]
    public bool is_guiwei;

    int later_change_emote;

    public static XFightObject Create(string path_res, string sid, bool isGood, float x, float z, Quaternion rot_world, int lv)
    {
        return Create<XFightObject>(path_res, sid, isGood, x, z, rot_world, lv);
    }
    protected static XFightObject Create<T>(string path_res, string sid, bool isGood, float x, float z, Quaternion rot_world, int lv) where T: XFightObject
    {
        var ret = (XFightObject)XBaseObject.base_Create<T>(sid, isGood, x, z, lv);
        if (ret == null) { return null; }
        ret.myAStar.SetRunSpeed(ret.sdata_move_speed);
        ret.defaultX = x;
        ret.transform.localRotation = rot_world;
        // The path starts at the spawn point; when it completes, onPathComplete sets path to null,
        // so SetTargetToEnd later builds a new one from carpath.
        ret.path = SWS_SplineMove.CreateOnce(ret.transform, path_res, new Vector3(x, 0, z), rot_world, ret.onPathComplete, ret.sdata_move_speed, false, 1f);

        ret.ai = ret.gameObject.AddComponent<XFightObjectAI>();

        ret.myModel = ret.mn.model;
        ret.SetAvatar();
        ret.InitEmote();
        return ret;
    }
    protected override void MyAwake()
    {
        base.MyAwake();
        mn = GetComponent<XFightObjectMono>();
        myAStar = gameObject.AddComponent<MyAStarObj>();
        anim = GetComponentInChildren<Animator>(true);

        EnableNavMeshCut(false);
    }
    protected override void MyStart()
    {
        base.MyStart();
    }
    protected override void MyUpdate()
    {
        base.MyUpdate();
        if (IsDead()) { return; }
        if (myAStar.isTargetIng || isPathRun)
        {
            // Speed is synced only while it is above 0, so a zero set through SetRunSpeed holds
            // until something sets a positive speed again; otherwise sdata move speed goes to both
            // movers.
            if (IsCanRun())
            {
                var speed = sdata_move_speed;
                if (myAStar.GetRunSpeed() != speed)
                {
                    myAStar.SetRunSpeed(speed);
                    path?.SetSpeed(speed);
                }
            }
            if (!isRunIng)
            {
                Debug.Log("开始跑");
                // Run playback rate is taken from runSpeedPer when run starts and is not updated
                // while running.
                anim_CrossFade("run", 0.1f, runSpeedPer());
                isRunIng = true;
            }
        }
        else if (isRunIng)
        {
            Debug.Log("停止跑");
            anim_CrossFade("idle", 0.1f, 1f);
            isRunIng = false;
        }

        // Edge check: the flag flips to follow isAddZidanNum(), and only a false-to-true change
        // plays the reload animation.
        if (isAddZidanNumLast != isAddZidanNum())
        {
            if (!isAddZidanNumLast)
            {
                AnimReload();
            }
            isAddZidanNumLast = !isAddZidanNumLast;
        }
        if (mn.zidan_s != null && mn.zidan_s.Length > 0)
        {
            var v = zidanNum > 0;
            // Only the first element is compared, and all are switched together when it differs
            // from zidanNum > 0.
            if (mn.zidan_s[0].enabled != v)
            {
                foreach (var z in mn.zidan_s)
                {
                    z.enabled = v;
                }
            }
        }
    }
    protected override void MyOnDestroy()
    {
        base.MyOnDestroy();
    }
    protected override void MyOnDead()
    {
        base.MyOnDead();
        XGame.instance?.RemoveFightObject(this);
        // Cleared before stopping the path so the stop's completion does not run a pending path
        // callback.
        pathMoved = null;
        PausePathMove(true);

        EnableNavMeshCut(false);
        ClearTarget();

        if (ai != null)
        {
            ai.OnDead();
            Destroy(ai);
            ai = null;
        }
    }
    protected override void MyOnDeadAnim()
    {
        base.MyOnDeadAnim();
        if (!is_long_dead)
        {
            // Picks one of the common death animations by an index from XShaiZi.Range over the
            // list.
            anim_CrossFade(XGameConsts.dead_com_ani_name[XShaiZi.Range(0, XGameConsts.dead_com_ani_name.Length)], 0.1f, 1f);
        }
        else
        {
            // The explosion point is long_dead_v3 with its height replaced by the explosion's
            // current y, then made relative to the unit's position.
            Vector3 boom_high = long_dead_v3;
            boom_high.y = mn.modelBoom.v3ExplosionPosition.y;
            mn.modelBoom.v3ExplosionPosition = boom_high - transform.position;
            mn.modelBoom.Explode();
        }
    }
    public void SetTarget(Vector3 v3, Action targetEd = null)
    {
        myAStar.SetTarget(v3, targetEd);
    }
    public void ClearTarget(bool aIsTargetEd = false)
    {
        myAStar.ClearTarget(aIsTargetEd);
    }
    public void SetTargetToEnd(Action targetEd = null)
    {
        // With no path left, a new one is built from carpath starting at the current position;
        // with no carpath the method returns and targetEd is not called.
        if (path == null)
        {
            if (string.IsNullOrEmpty(carpath))
            {
                return;
            }
            path = SWS_SplineMove.CreateOnce(transform, carpath, transform.position, Quaternion.identity, onPathComplete, sdata_move_speed, true, 2f);
        }
        StartPathMove(targetEd);
    }
    public void AnimLookAt()
    {
        anim_CrossFade("idle", 0.1f, 1f);
    }
    public void AnimShoot()
    {
        anim_Play("shoot", atkSpeedPer());
    }
    public void AnimIdle()
    {
        anim_CrossFade("idle", 0.1f, 1f);
    }
    public void AnimJump(Action cb)
    {
        // Only good units with a positive birth_ani_time play getoff and wait that long before cb;
        // all others run cb at once.
        if (isGood && sdata.birth_ani_time > 0f)
        {
            anim_Play("getoff", 1f);
            this.Later(cb, sdata.birth_ani_time, false);
        }
        else
        {
            cb?.Invoke();
        }
    }
    public void AnimReload()
    {
        anim_CrossFade("idle", 0.1f, reloadSpeedPer());
    }
    public void AnimShiheng()
    {
        anim_CrossFade("grenade-hit", 0.1f, 1f);
    }
    public void AnimKesou()
    {
        anim_CrossFade("dapenti", 0.1f, 1f);
    }

    public void StartPathMove(Action pathMoved = null)
    {
        this.pathMoved = pathMoved;
        // isPathRun turns true only when the path reports it has started; with no path the move
        // completes at once and pathMoved runs synchronously.
        if (path != null)
        {
            path.StartPathMove(0f, 1f, () =>
            {
                isPathRun = true;
            });
        }
        else
        {
            onPathComplete();
        }
    }
    public void PausePathMove(bool isStop= false)
    {
        // Does nothing unless a path is running. Stopping completes the move (path cleared,
        // callback run); pausing only clears isPathRun and keeps path.
        if (path != null && isPathRun)
        {
            if (isStop)
            {
                path.StopPathMove(0f, () =>
                {
                    onPathComplete();
                });
            }
            else
            {
                path.PausePathMove(0f, () =>
                {
                    onPathPause();
                });
            }
        }
    }
    void onPathComplete()
    {
        path = null;
        isPathRun = false;

        // The callback is read and cleared before it runs, so it can start a new path move with a
        // new callback without that being wiped.
        var cb = pathMoved;
        pathMoved = null;
        cb?.Invoke();
    }
    void onPathPause()
    {
        isPathRun = false;
    }
    public void EnableNavMeshCut(bool isEnable)
    {
        if (mn == null || mn.nav_mesh_cut == null)
        {
            return;
        }
        if (mn.nav_mesh_cut.enabled != isEnable)
        {
            mn.nav_mesh_cut.enabled = isEnable;
        }
    }

    public float GetRunSpeed()
    {
        return myAStar.GetRunSpeed();
    }
    public void SetRunSpeed(float speed)
    {
        myAStar.SetRunSpeed(speed);
    }
    public bool IsCanRun()
    {
        return myAStar.GetRunSpeed() > 0f;
    }

    protected void anim_Play(string stateName, float speed = 1f)
    {
        isRunIng = false;
        // Speed applies to the whole Animator, and any played state clears isRunIng.
        anim.speed = speed;
        anim.Play(stateName);
    }
    public void anim_CrossFade(string stateName, float normalizedTransitionDuration = 0.1f, float speed = 1f)
    {
        isRunIng = false;
        anim.speed = speed;
        anim.CrossFade(stateName, normalizedTransitionDuration);
    }
    public float anim_time(string stateName)
    {
        return XTools.GetAnimatorLength(anim, stateName);
    }
    float runSpeedPer()
    {
        // Ratio of the actual run speed to the speed the run clip covers: move_ani_move_dis 2 over
        // move_ani_time 1 is 2 units/s, so a run speed of 3 plays at 1.5x.
        var a_spd = sdata.move_ani_move_dis / sdata.move_ani_time;
        return myAStar.GetRunSpeed() / a_spd;
    }
    float reloadSpeedPer()
    {
        // Stretches the reload clip to the loading time: a 1 s clip with loading time 2 s plays at
        // 0.5.
        return sdata.reload_ani_time / sdata_loading_time;
    }

    public void NextStage(Vector3 from, Vector3 to, float time)
    {
        // Reparents into the current container before the linear tween so from and to are in its
        // local space.
        transform.SetParent(XGame.instance.cur_container);
        transform.localPosition = from;
        transform.localEulerAngles = Vector3.zero;
        transform.DOLocalMove(to, time).SetEase(Ease.Linear);
    }

    protected override void OnDecHp(XBaseObject fromObj)
    {
        base.OnDecHp(fromObj);
        ai.OnDecHp(fromObj);
        ChangeEmoteOnHit();

        if (isGood)
        {
            int bj_hit_idx = UnityEngine.Random.Range(0, XGameConsts.k_ji_hit_soundS.Length);
            string path_bj_hit = XGameConsts.k_ji_hit_soundS[bj_hit_idx];
            XSoundSLimit.instance.PlaySpatial(path_bj_hit, transform.position);
        }
    }

    float sdata_move_speed
    {
        get { return sdata.move_speed; }
    }

    public virtual bool LevelUp()
    {
        // No table row for the next level means the top level; returns false and changes nothing.
        if (XStaticMgr.instance.GetSBingZhonglvTable(sdata.id, lv + 1) == null)
        {
            //到顶了
            return false;
        }
        var old_totalhp = TotalHp;
        lv++;
        InitTotalHpAndAtk();
        var add_totalhp = TotalHp - old_totalhp;
        // Current hp rises by the same amount as total hp: total 100 to 120 moves hp 40 to 60.
        hp += add_totalhp;
        
        SetAvatar();

        if (!IsDead())
        {
            var go_eff = XTools.ClonePoolEff("Test/prefabs/effects/jiwo_lvup");
            go_eff.transform.position = transform.position;
        }
        return true;
    }

    public void SetCarPath(string carpath)
    {
        this.carpath = carpath;
        // The offset is re-rolled on every call, and the path end moves only if a path and car
        // path both exist.
        randomCarPathOffset(carpath_random_offset_x, carpath_random_offset_z);
        if (path != null && !string.IsNullOrEmpty(carpath))
        {
            SetSpawnPathEndPos();
        }
    }
    void SetSpawnPathEndPos()
    {
        if (path != null && !string.IsNullOrEmpty(carpath))
        {
            // The car path object is cloned only to read its position, then destroyed.
            var go_path = XTools.Clone(carpath);
            if (go_path == null)
            {
                return;
            }
            path.SetWayPointEnd(go_path.transform.position + carpath_random_offset);
            Destroy(go_path);
        }
    }
    void randomCarPathOffset(float plusx, float plusz)
    {
        carpath_random_offset.x = XShaiZi.Range(-plusx, plusx);
        carpath_random_offset.z = XShaiZi.Range(-plusz, plusz);
    }

    void SetAvatar()
    {
        // Texture and per-level objects come from the table row for the current lv; with no row
        // nothing changes.
        var tb = XStaticMgr.instance.GetSBingZhonglvTable(sdata.id, lv);
        if (tb == null)
        {
            return;
        }
        SetAvatarTex(tb);
        SetAvatarObjActive(mn.object1_gos, lv);
        SetAvatarObjActive(mn.object2_gos, lv);
        SetAvatarObjActive(mn.object3_gos, lv);
    }
    void SetAvatarTex(SBingZhonglvTable tb)
    {
        if (mn.texture1_smr == null || mn.texture1_index < 0)
        {
            return;
        }
        if (string.IsNullOrEmpty(tb.texture1))
        {
            return;
        }
        var tex = Resources.Load<Texture>(tb.texture1);
        if (tex == null)
        {
            return;
        }
        mn.texture1_smr.materials[mn.texture1_index].mainTexture = tex;
    }
    void SetAvatarObjActive(GameObject[] objs, int lv)
    {
        if ((objs == null) || (objs.Length <= 0))
        {
            return;
        }
        for (int i = 0; i < objs.Length; i++)
        {
            if (objs[i] != null)
            {
                objs[i].SetActive(false);
            }
        }
        // Level 1 shows element 0; levels past the end of the array leave all of them hidden.
        var idx = lv - 1;
        if ((idx < objs.Length) && (objs[idx] != null))
        {
            objs[idx].SetActive(true);
        }
    }

    void InitEmote()
    {
        if (mn == null || mn.emote_gos == null || mn.emote_gos.Length == 0)
        {
            return;
        }
        for (int i = 0; i < mn.emote_gos.Length; i++)
        {
            if (mn.emote_gos[i] != null)
            {
                mn.emote_gos[i].SetActive(i == 0);
            }
        }
    }
    void ChangeEmoteOnHit()
    {
        if (mn == null || mn.emote_gos == null || mn.emote_gos.Length <= 0)
        {
            return;
        }
        // Cancels the pending restore so repeated hits restart the 0.67 s timer.
        XLater.Cancel(later_change_emote);
        // Index from XShaiZi.Range(1, count); the chosen emote shows alone until the timer calls
        // InitEmote.
        var idx = XShaiZi.Range(1, mn.emote_gos.Length);
        for (int i = 0; i < mn.emote_gos.Length; i++)
        {
            if (mn.emote_gos[i] != null)
            {
                mn.emote_gos[i].SetActive(i == idx);
            }
        }
        later_change_emote = XLater.Do(() =>
        {
            later_change_emote = -1;
            InitEmote();
        }, 0.67f, false);
    }
}
