/*
 * A player unit moved by MyCtrlMoveObj and drawn with up to three Animators chosen by pos: 0 lower
 * body, 1 upper body, 2 weapon. Each frame, control is enabled only while the game runs and the
 * unit lives; the lower body follows movement, while the upper body follows it only when the AI
 * has no locked target, and otherwise the AI drives AnimUpperLookAt and AnimUpperShoot. Four
 * upper-state flags let each upper call skip when already in that state, and each upper state sets
 * the plan sound, while the walk sound is paused or resumed with the lower body.
 */
using UnityEngine;

public class XPlayerObject : XBaseObject
{
    [HideInInspector]
    public XPlayerObjectMono mn;
    MyCtrlMoveObj moveCtrl;
    XPlayerObjectAI ai;

    /// <summary>
    /// After any upper animation call exactly one of the four upper flags is true.
    /// </summary>
    bool isAnimLowerRunning;
    bool isAnimUpperRunning;
    bool isAnimUpperIdle;
    bool isAnimUpperShoot;
    bool isAnimUpperLookAt;

    /// <summary>
    /// move_sound is made once and then only paused or resumed; plan_sound is destroyed and
    /// replaced on every PlayPlanSound.
    /// </summary>
    XSound move_sound;
    XSound plan_sound;

    DynamicBone dynamicBone;

    public static XPlayerObject Create(string sid, float x, float z, float angle)
    {
        var ret = XBaseObject.base_Create<XPlayerObject>(sid, true, x, z, 1);
        if (ret == null) { return null; }
        ret.moveCtrl.SetSpeed(ret.sdata_move_speed);
        ret.ai = ret.gameObject.AddComponent<XPlayerObjectAI>();
        ret.transform.localEulerAngles = new Vector3(0f, angle, 0f);

        ret.myModel = ret.mn.model;
        return ret;
    }
    protected override void MyAwake()
    {
        base.MyAwake();
        mn = GetComponent<XPlayerObjectMono>();
        moveCtrl = gameObject.AddComponent<MyCtrlMoveObj>();
        dynamicBone = GetComponent<DynamicBone>();
    }
    protected override void MyStart()
    {
        base.MyStart();
        // Starts with the zidan count at int.MaxValue.
        SetZidanNum(int.MaxValue);
    }
    protected override void MyUpdate()
    {
        base.MyUpdate();
        // Runs before the death check so control is switched off on the frame the unit dies.
        CheckCtrlCanCtrl();
        if (IsDead()) { return; }
        CheckAnimChange();
    }
    protected override void MyOnDestroy()
    {
        base.MyOnDestroy();
        // The looping walk and plan sounds are kept sounds, so they go with the unit.
        if (move_sound != null)
        {
            move_sound.ToDestroy();
            move_sound = null;
        }
        PlayPlanSound(null);
    }
    protected override void MyOnDead()
    {
        base.MyOnDead();
        XGame.instance.RemovePlayerObject(this);

        if (ai != null)
        {
            Destroy(ai);
            ai = null;
        }
        if (move_sound != null)
        {
            move_sound.ToDestroy();
            move_sound = null;
        }
    }
    protected override void MyOnDeadAnim()
    {
        // Idle is forced before the base death animation; AnimLowerIdle acts only if the lower
        // body was running, pausing the walk sound.
        AnimLowerIdle();
        AnimUpperIdle();
        base.MyOnDeadAnim();
    }

    float sdata_move_speed
    {
        get { return sdata.move_speed; }
    }

    void CheckAnimChange()
    {
        if (moveCtrl.isMoving)
        {
            if (!isAnimLowerRunning)
            {
                AnimLowerRun();
            }
            // While the AI has a locked target the upper body is left to it, and only the lower
            // body follows movement.
            if (!ai.IsLockTar && !isAnimUpperRunning)
            {
                AnimUpperRun();
            }
        }
        else
        {
            if (isAnimLowerRunning)
            {
                AnimLowerIdle();
            }
            if (!ai.IsLockTar && !isAnimUpperIdle)
            {
                AnimUpperIdle();
            }
        }
    }
    public void AnimUpperLookAt()
    {
        if (isAnimUpperLookAt) { return; }
        // Coming from shoot, lookat2 is played directly on the upper and weapon animators and the
        // plan sound stops; otherwise both cross-fade to lookat and the plan sound starts.
        if (isAnimUpperShoot)
        {
            anim_Play("lookat2", 1, 1f, -1, -1f);
            anim_Play("lookat2", 2, 1f, -1, -1f);

            PlayPlanSound(null);
        }
        else
        {
            anim_CrossFade("lookat", 1, 0.1f, 1f);
            anim_CrossFade("lookat", 2, 0.1f, 1f);

            PlayPlanSound("XSounds/game/attack_chicken_plan");
        }
        isAnimUpperRunning = false;
        isAnimUpperIdle = false;
        isAnimUpperShoot = false;
        isAnimUpperLookAt = true;
    }
    public void AnimUpperShoot()
    {
        if (isAnimUpperShoot) { return; }
        // Coming from lookat, shoot restarts on layer 0 at time 0; otherwise it cross-fades. Both
        // play at atkSpeedPer.
        if (isAnimUpperLookAt)
        {
            anim_Play("shoot", 1, atkSpeedPer(), 0, 0f);
            anim_Play("shoot", 2, atkSpeedPer(), 0, 0f);
        }
        else
        {
            anim_CrossFade("shoot", 1, 0.1f, atkSpeedPer());
            anim_CrossFade("shoot", 2, 0.1f, atkSpeedPer());
        }

        PlayPlanSound("XSounds/game/attack_chicken_plan2");
        isAnimUpperRunning = false;
        isAnimUpperIdle = false;
        isAnimUpperShoot = true;
        isAnimUpperLookAt = false;
    }
    public void AnimUpperIdle()
    {
        if (isAnimUpperIdle) { return; }
        anim_CrossFade("idle", 1, 0.1f, 1f);
        anim_CrossFade("idle", 2, 0.1f, 1f);
        isAnimUpperRunning = false;
        isAnimUpperIdle = true;
        isAnimUpperShoot = false;
        isAnimUpperLookAt = false;

        PlayPlanSound(null);
    }
    public void AnimUpperRun()
    {
        // No guard flag here; CheckAnimChange calls it only when upper run is not already set. The
        // weapon animator goes to idle while the upper body runs.
        anim_CrossFade("run", 1, 0.1f, runSpeedPer());
        anim_CrossFade("idle", 2, 0.1f, runSpeedPer());
        isAnimUpperRunning = true;
        isAnimUpperIdle = false;
        isAnimUpperShoot = false;
        isAnimUpperLookAt = false;

        PlayPlanSound(null);

    }
    public void AnimLowerRun()
    {
        PlayMoveSound(true);
        anim_CrossFade("run", 0, 0.1f, runSpeedPer());
        isAnimLowerRunning = true;
    }
    public void AnimLowerIdle()
    {
        if (!isAnimLowerRunning) { return; }
        PlayMoveSound(false);
        anim_CrossFade("idle", 0, 0.1f, 1f);
        isAnimLowerRunning = false;
    }
    void anim_Play(string stateName, int pos, float speed = 1f, int layer = -1, float normalizedTime = -1f)
    {
        // pos 0, 1 and 2 pick the lower, upper and weapon animators; any other pos or a missing
        // animator does nothing. A layer of 0 or more plays from normalizedTime on that layer.
        Animator animTar = null;
        switch (pos)
        {
            case 0:
                animTar = mn.ani_lower;
                break;
            case 1:
                animTar = mn.ani_upper;
                break;
            case 2:
                animTar = mn.ani_weapon;
                break;
        }
        if (animTar == null)
        {
            return;
        }
        animTar.speed = speed;
        if (layer >= 0)
        {
            animTar.Play(stateName, layer, normalizedTime);
        }
        else
        {
            animTar.Play(stateName);
        }
    }
    void anim_CrossFade(string stateName, int pos, float normalizedTransitionDuration = 0.1f, float speed = 1f)
    {
        Animator animTar = null;
        switch (pos)
        {
            case 0:
                animTar = mn.ani_lower;
                break;
            case 1:
                animTar = mn.ani_upper;
                break;
            case 2:
                animTar = mn.ani_weapon;
                break;
        }
        if (animTar == null)
        {
            return;
        }
        animTar.speed = speed;
        animTar.CrossFade(stateName, normalizedTransitionDuration);
    }


    public void StartCtrlToward()
    {
        moveCtrl.SetCtrlToward(true);
    }
    public void StopCtrlToward()
    {
        moveCtrl.SetCtrlToward(false);
    }
    void CheckCtrlCanCtrl()
    {
        if (moveCtrl != null)
        {
            // Control is allowed only while XGame.instance.isOverOrIng is false and the unit is
            // alive.
            moveCtrl.CanCtrlObj = !XGame.instance.isOverOrIng && !IsDead();
        }
    }

    float runSpeedPer()
    {
        // Same ratio as the fight unit: move speed 3 against a clip covering 2 units per second
        // plays at 1.5x.
        var a_spd = sdata.move_ani_move_dis / sdata.move_ani_time;
        return moveCtrl.GetSpeed() / a_spd;
    }

    protected override void OnDecHp(XBaseObject fromObj)
    {
        base.OnDecHp(fromObj);
        ai.OnDecHp(fromObj);
        ShakeDynamicBone();

        int bj_hit_idx = UnityEngine.Random.Range(0, XGameConsts.k_ji_hit_soundS.Length);
        string path_bj_hit = XGameConsts.k_ji_hit_soundS[bj_hit_idx];
        XSoundSLimit.instance.PlaySpatial(path_bj_hit, transform.position);
    }

    void PlayMoveSound(bool isPlay)
    {
        if (isPlay)
        {
            // The first play makes a looping kept sound at speed 1.25; later calls only pause or
            // resume it.
            if (move_sound != null)
            {
                move_sound.Pause(false);
            }
            else
            {
                move_sound = XSound.PlayNoDestroy("XSounds/game/ji_walk", 1f, true);
                move_sound?.SetSpeed(1.25f);
            }
        }
        else
        {
            if (move_sound != null)
            {
                move_sound.Pause(true);
            }
        }
    }
    public void PlayPlanSound(string sound_res)
    {
        // Any current plan sound is paused and destroyed first, so null or an unmatched path just
        // silences it.
        if (plan_sound != null)
        {
            plan_sound.Pause(true);
            plan_sound.ToDestroy();
            plan_sound = null;
        }
        if (!string.IsNullOrEmpty(sound_res))
        {
            // Only these two paths start a sound: the first through XSound.Play, the second
            // through PlayNoDestroy with looping on.
            if (sound_res == "XSounds/game/attack_chicken_plan")
            {
                plan_sound = XSound.Play(sound_res, 1f, null);
            }
            else if (sound_res == "XSounds/game/attack_chicken_plan2")
            {
                plan_sound = XSound.PlayNoDestroy(sound_res, 1f, true);
            }
        }
    }
    void ShakeDynamicBone()
    {
        if (dynamicBone != null)
        {
            // Pushes the bone by up to ±0.3 on x and z, cleared 0.01 s later.
            dynamicBone.m_Force = new Vector3(UnityEngine.Random.Range(-0.3f, 0.3f), 0, UnityEngine.Random.Range(-0.3f, 0.3f));
            XLater.Do(() =>
            {
                if (dynamicBone != null)
                {
                    dynamicBone.m_Force = Vector3.zero;
                }
            }, 0.01f, false);
        }
    }
}
