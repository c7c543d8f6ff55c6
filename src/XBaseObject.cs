/*
 * Shared base for combat objects. base_Create clones the configured prefab from its
 * SattributeTable row and attaches the subclass component, MyStart fills hp and atk from the
 * tables, and MyUpdate ticks the shot cooldown, the reload timer and the marker icon. DecHp lowers
 * hp and sends a zero result into MyOnDeadAnim, which calls the virtual MyOnDead for teardown and
 * then schedules destruction and, for non-good objects, rewards. Shoot and AddZidanNum share
 * zidanNum, shootTime and addZidanNumTime: each shot spends one zidan and starts a cooldown, and a
 * reload can begin only once both are used up.
 */
using UnityEngine;

public class XBaseObject : MonoForChild
{
    /// <summary>
    /// 血量
    /// </summary>
    protected int hp;
    /// <summary>
    /// 总血量
    /// </summary>
    int totalHp;
    /// <summary>
    /// 攻击力
    /// </summary>
    protected int atk;

    [HideInInspector]
    public int lv = 1;

    /// <summary>
    /// Start-up hp override, where -1 means unset. It is read only in MyStart, so SetDefaultHp must
    /// run before that to have any effect.
    /// </summary>
    int defaultHp = -1;

    HP hpbar;

    /// <summary>
    /// Seconds left on the shot cooldown. Shoot refuses while this is above zero, and MyUpdate
    /// counts it down to 0.
    /// </summary>
    float shootTime;

    /// <summary>
    /// Shots left before a reload. Shoot spends one per successful call, and the reload in MyUpdate
    /// refills it to sdata.bullet_num.
    /// </summary>
    protected int zidanNum;

    /// <summary>
    /// Seconds left on a running reload; 0 means no reload is in progress.
    /// </summary>
    float addZidanNumTime;

    GameObject add_life;
    GameObject state_hp_eff_0;
    GameObject state_hp_eff_1;
    GameObject jihuo_point;
    string fire_eff_name = "";

    /// <summary>
    /// Set by subclasses. When it is true and sdata.long_dead_time is positive, MyOnDeadAnim waits
    /// long_dead_time instead of default_dead_time before destroying the object.
    /// </summary>
    protected bool is_long_dead;
    protected Vector3 long_dead_v3;

    public int Hp { get { return hp; } }
    public int TotalHp { get { return totalHp; } }

    /// <summary>
    /// Aim point at the centre of the collider bounds, so shots go at the body rather than the
    /// pivot.
    /// </summary>
    public Vector3 myTargetV3 { get { return myCollider.bounds.center; } }

    int sdata_bullet_num { get { return sdata.bullet_num; } }
    float sdata_attack_cd { get { return sdata.attack_cd; } }
    protected float sdata_loading_time { get { return sdata.loading_time; } }
    float sdata_accuracy { get { return sdata.accuracy; } }

    /// <summary>
    /// Handle of the pending delayed shot from Shoot, kept so that MyOnDead can cancel it.
    /// </summary>
    int iT_zidan;

    XSound shootSound;

    /// <summary>
    /// Returns null when the sid has no table row or the prefab fails to clone. The clone is
    /// parented to the current container at local position (x, 0, z), and sdata, lv and isGood are
    /// then written onto the new component.
    /// </summary>
    protected static T base_Create<T>(string sid, bool isGood, float x, float z, int lv) where T : XBaseObject
    {
        SattributeTable sdata = XStaticMgr.instance.GetSattributeTable(sid);
        if (sdata == null) { return default(T); }
        GameObject obj = XTools.Clone(sdata.res);
        if (obj == null) { return default(T); }
        obj.transform.SetParent(XGame.instance.cur_container, false);
        obj.transform.localPosition = new Vector3(x, 0, z);
        T fight = obj.AddComponent<T>();
        fight.sdata = sdata;
        fight.lv = lv;
        fight.isGood = isGood;
        return fight;
    }
    /// <summary>
    /// 配置数据
    /// </summary>
    public SattributeTable sdata;
    [HideInInspector]
    public bool isGood;
    [HideInInspector]
    public Collider myCollider;
    [HideInInspector]
    public GameObject myModel;

    /// <summary>
    /// Uses the collider on this object if there is one, otherwise the first collider among its
    /// children, including inactive ones. MyOnDead and myTargetV3 both depend on it.
    /// </summary>
    protected override void MyAwake()
    {
        myCollider = GetComponent<Collider>();
        if (myCollider==null) {
            myCollider = GetComponentInChildren<Collider>(true);
        }
    }
    /// <summary>
    /// Soldiers take hp and atk from the per-level table keyed by id and lv; every other type uses
    /// the car_life and car_damage columns. Two named switches then adjust the values. Good objects
    /// gain a quarter of their hp, so 100 becomes 125. Non-good objects lose half their atk,
    /// truncated toward zero, so 31 becomes 31 + (int)(-15.5) = 16.
    /// </summary>
    protected void InitTotalHpAndAtk()
    {
        if (sdata.type.Equals((int)XFightObjectType.SOLDIER))
        {
            SBingZhonglvTable data = XStaticMgr.instance.GetSBingZhonglvTable(sdata.id, lv);
            if (data == null)
            {
                Debug.LogError("XBaseObject Start Error : soldier " + sdata.id + " lv " + lv + " not have.");
            }
            totalHp = data.life;
            atk = data.damage;
        }
        else
        {//其它类型配置在一个表格里
            totalHp = sdata.car_life;
            atk = sdata.car_damage;
        }
        if (isGood && XTurnOn.instance.IsOn("你是小可爱，需要帮助"))
        {
            totalHp += (int)(totalHp * 0.25f);
        }
        if (!isGood && XTurnOn.instance.IsOn("局内引导")) {
            atk += (int)(atk * -0.5f);
        }
    }

    /// <summary>
    /// Order matters here: first the zidan count is filled, then the totals are computed, then hp
    /// is set. A positive defaultHp is capped at the total, so 500 against a total of 300 gives
    /// 300. The damage-state effects are refreshed straight away because the object may start below
    /// a threshold.
    /// </summary>
    protected override void MyStart()
    {
        zidanNum = sdata_bullet_num;
        InitTotalHpAndAtk();
        int curTotalHp = TotalHp;
        if (defaultHp > 0)
        {
            hp = Mathf.Min(defaultHp, curTotalHp);
            RefreshHpState();
        }
        else {
            hp = curTotalHp;
        }
        // Only rows with hp_slider_show equal to 1 get the floating bar that ShowHp positions each
        // frame.
        if (sdata.hp_slider_show == 1)
        {
            CreateHpBar();
        }
        fire_eff_name = sdata.shoot_eff;
    }

    protected override void MyUpdate()
    {
        if (IsDead()) { return; }
        ShowHp();
        // The loop sound stops on the first frame that begins with the cooldown already spent. A
        // steady stream of shots therefore keeps it playing without gaps.
        if (shootTime<=0) {
            StopShootSound();
        }
        shootTime -= Time.deltaTime;
        if (shootTime < 0)
        {
            shootTime = 0;
        }
        // Countdown for a reload started by AddZidanNum; when it reaches zero the zidan count is
        // refilled in one step.
        if (addZidanNumTime > 0)
        {
            addZidanNumTime -= Time.deltaTime;
            if (addZidanNumTime <= 0)
            {
                addZidanNumTime = 0;
                zidanNum = sdata_bullet_num;
            }
        }
        UpdateJiHuoIcon();
    }
    protected override void MyOnDestroy()
    {
    }

    /// <summary>
    /// Teardown shared by every death path. It zeroes hp, removes the bar and the hp effects, and
    /// disables the collider so nothing else can hit the object. It also cancels any pending
    /// delayed shot and stops the loop sound. Subclasses extend it to unregister from the game.
    /// </summary>
    protected virtual void MyOnDead()
    {
        hp = 0;
        DestroyHp();
        if (state_hp_eff_0) { XTools.DestroyEffect(state_hp_eff_0); }
        if (state_hp_eff_1) { XTools.DestroyEffect(state_hp_eff_1); }
        myCollider.enabled = false;
        ShowJiHuoIcon(false);
        XLater.Cancel(iT_zidan);
        StopShootSound();
        if (isGood) {
            XGame.instance.RemoveLanLuHu(this);
        }
    }

    /// <summary>
    /// Calls MyOnDead first, so teardown is finished before any visuals start. If a dead model is
    /// configured, it is cloned beside myModel at this position and the live model is hidden.
    /// </summary>
    protected virtual void MyOnDeadAnim()
    {
        MyOnDead();
        if (!string.IsNullOrEmpty(sdata.dead_model) && myModel != null)
        {
            GameObject dead_obj = XTools.Clone(sdata.dead_model);
            dead_obj.transform.SetParent(myModel.transform.parent, false);
            dead_obj.transform.position = transform.position;
            myModel.SetActive(false);
        }
        float destroy_time = sdata.default_dead_time;
        if (is_long_dead && sdata.long_dead_time > 0)
        {
            destroy_time = sdata.long_dead_time;
        }
        // Destroys the object after destroy_time. The reward callback below fires 1.68 seconds
        // earlier, for example at 1.32 seconds when the death lasts 3 seconds.
        this.Later(() =>
        {
            Destroy(gameObject);
        }, destroy_time);

        this.Later(() =>
        {
            // Rewards come only from non-good objects. dead_tili goes through a drop that credits
            // money in its callback, while dead_exp is credited directly.
            if (!isGood) { 
                int tili = sdata.dead_tili;
                int exp = sdata.dead_exp;
                if (tili > 0)
                {
                    XDropAward.Create(transform, tili, () =>
                    {
                        XMainFightUi.instance.actionMoney(tili);
                    });
                }
                if (exp > 0)
                {
                    XMainFightUi.instance.actionExp(exp);
                }
            }
        }, destroy_time-1.68f);

        if (!string.IsNullOrEmpty(sdata.dead_eff)) {
            GameObject eff_obj = XTools.ClonePoolEff(sdata.dead_eff);
            eff_obj.transform.position = transform.position;
        }

        if (!string.IsNullOrEmpty(sdata.dead_eff_sound)) {
            XSound.PlaySpatial(sdata.dead_eff_sound, transform.position);
        }
    }

    /// <summary>
    /// 返回真实减血量
    /// </summary>
    public int DecHp(int atk, Vector3 hitV3, string zidan_type = "子弹", Vector3 zidanV3 = default(Vector3), XBaseObject fromObj = null)
    {
        // Returns 0 for a target that is already dead or for non-positive damage. Resistance for
        // the given zidan_type is a percentage taken off the damage: 40 with resistance 25 becomes
        // 30, and resistance 100 still leaves 1. A negative resistance raises damage, so 40 with
        // -50 gives 60. Unknown types get no resistance.
        if (IsDead()) { return 0; }
        if (atk <= 0) { return 0; }
        int subkangxing = 0;
        if (zidan_type.Equals("子弹"))
        {
            subkangxing = sdata.kangxing_zidan;
        }
        else if (zidan_type.Equals("爆炸")) {
            subkangxing = sdata.kangxing_baozha;

        } else if (zidan_type.Equals("穿透")) {
            subkangxing = sdata.kangxing_chuantou;
        }
        if (subkangxing != 0) {
            atk -= Mathf.RoundToInt(atk * subkangxing / 100f);
            atk = Mathf.Max(atk, 1);
        }
        // With the debug invulnerability flag set, hp is left unchanged, but the reduced damage is
        // still returned and the hit effects still play.
        if (!XGameDebug.instance.is_wudi)
        {
            hp -= atk;
        }
        // This runs before hp is clamped to 0, but a negative hp is below every threshold, so the
        // result is the same.
        RefreshHpState();
        if (hp < 0) { hp = 0; }
        // Two ids are held at 1 hp instead of dying: bc1 while the named switch is on, and bb1
        // while the game's isOverIng is set.
        if (hp==0 && sdata.id.Equals("bc1") && XTurnOn.instance.IsOn("局内引导")) {
            hp = 1;
        }
        if (hp == 0 && sdata.id.Equals("bb1") && XGame.instance.isOverIng)
        {
            hp = 1;
        }
        // A lethal hit runs the death sequence and skips the hit effects. A non-lethal hit spawns
        // the hit effect at hitV3 facing zidanV3, passes the attacker to OnDecHp and plays the hit
        // sound.
        if (hp == 0) {
            MyOnDeadAnim();

        }
        else {
            if (!string.IsNullOrEmpty(sdata.hit_eff)) {
                Transform mobj = XTools.ClonePoolEff(sdata.hit_eff).transform;
                mobj.position = hitV3;
                mobj.LookAt(zidanV3);
            }
            OnDecHp(fromObj);
            XSoundSLimit.instance.PlaySpatial(sdata.hit_sound, transform.position);
        }
        return atk;
    }
    protected virtual void OnDecHp(XBaseObject fromObj)
    {
    }
    /// <summary>
    /// Thresholds are percentages of TotalHp: with state_hp_0 at 50 and a total of 200, effect 0
    /// shows while hp is at most 100. Each effect is cloned once under the rotate child, or under
    /// the object itself, and after that only toggled; it is hidden again when hp rises above its
    /// threshold. A zero threshold or an empty effect name turns that stage off. The clone callback
    /// nulls the field, so the next refresh clones a new one.
    /// </summary>
    void RefreshHpState() {
        if (sdata!=null) {
            int hp_max = TotalHp;
            int hp_0 = (int)(sdata.state_hp_0 / 100f * hp_max);
            int hp_1 = (int)(sdata.state_hp_1 / 100f * hp_max);
            Transform mt_root = transform.Find("rotate");
            if (mt_root == null) { mt_root = transform; }
            if (hp_0 > 0 && !string.IsNullOrEmpty(sdata.state_eff_0) && hp <= hp_0)
            {
                if (state_hp_eff_0 == null)
                {
                    state_hp_eff_0 = XTools.ClonePoolEff(sdata.state_eff_0, () =>
                    {
                        state_hp_eff_0 = null;
                    });
                    state_hp_eff_0.transform.SetParent(mt_root, false);
                }
                else if (!state_hp_eff_0.activeSelf)
                {
                    state_hp_eff_0.SetActive(true);
                }
            }
            else if (state_hp_eff_0 != null && state_hp_eff_0.activeSelf)
            {
                state_hp_eff_0.SetActive(false);
            }
            if (hp_1 > 0 && !string.IsNullOrEmpty(sdata.state_eff_1) && hp <= hp_1)
            {
                if (state_hp_eff_1 == null)
                {
                    state_hp_eff_1 = XTools.ClonePoolEff(sdata.state_eff_1,()=> {
                        state_hp_eff_1 = null;
                    });
                    state_hp_eff_1.transform.SetParent(mt_root, false);
                }
                else if (!state_hp_eff_1.activeSelf)
                {
                    state_hp_eff_1.SetActive(true);
                }
            }
            else if (state_hp_eff_1 != null && state_hp_eff_1.activeSelf)
            {
                state_hp_eff_1.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Does nothing when the object is dead or already at full hp. Otherwise it adds v and caps the
    /// result at TotalHp, so 90 + 30 with a total of 100 gives 100.
    /// </summary>
    public void AddHp(int v, bool isshow_life) {
        int hp_max = TotalHp;
        if (IsDead() || hp>= hp_max) { return; }
        hp += v;
        if (hp>hp_max) {
            hp = hp_max;
        }
        ShowAddLife(isshow_life);
        RefreshHpState();
    }
    /// <summary>
    /// v is a fraction of TotalHp, rounded up: 0.1 of 150 heals 15, and 0.01 of 150 heals 2.
    /// </summary>
    public void AddHpPer(float v, bool isshow_life) {
        int v2 = Mathf.CeilToInt(TotalHp * v);
        AddHp(v2, isshow_life);

    }

    /// <summary>
    /// Replaces any heal effect that is already running instead of stacking a second one.
    /// </summary>
    void ShowAddLife(bool isshow_life) {
        if (!isshow_life) { return; }
        if (add_life) { XTools.DestroyEffect(add_life); }
        add_life = XTools.ClonePoolEff("prefabs/effects/add_life",()=> {
            add_life = null;
        });
        add_life.transform.SetParent(transform, false);
    }
    public void CloseAddLife() {
        if (add_life) {
            Destroy(add_life);
            add_life = null;
        }
    }

    void CreateHpBar()
    {
        GameObject hpObj = XTools.Clone("XUIs/fight/hp");
        hpbar = hpObj.GetComponent<HP>();
    }

    /// <summary>
    /// Non-positive values are ignored, leaving the default of -1, so MyStart uses the full total.
    /// </summary>
    public void SetDefaultHp(int defaultHp) {
        if (defaultHp <= 0) { return; }
        this.defaultHp = defaultHp;
    }

    void DestroyHp()
    {
        if (hpbar)
        {
            Destroy(hpbar.gameObject);
            hpbar = null;
        }
        if (add_life)
        {
            XTools.DestroyEffect(add_life);
        }
    }

    void ShowHp()
    {
        if (hpbar==null) {
            return;
        }
        // The bar floats 2.5 units above the pivot and takes the good flag to pick its side.
        Vector3 pos_v3 = new Vector3(transform.position.x, transform.position.y + 2.5f, transform.position.z);
        hpbar.ShowHp(hp, totalHp, pos_v3, isGood);
    }

    /// <summary>
    /// 射击 bool是否射击成功(自己射中自己无效)
    /// </summary>
    /// <param name="fireTrans"></param>
    /// <param name="targetV3"></param>
    /// <param name="targetType">1英雄 2 士兵 3 汽车 4 基地</param>
    public bool Shoot(bool isGood, Transform fireTrans, Vector3 targetV3, int targetType, XBaseObject targetObj)
    {
        // Debug filters come first: either only the configured id may shoot, or only good shooters
        // may.
        if (!string.IsNullOrEmpty(XGameDebug.instance.only_can_shoot_obj_id))
        {
            if (!sdata.id.Equals(XGameDebug.instance.only_can_shoot_obj_id))
            {
                return false;
            }
        }
        if (XGameDebug.instance.only_can_shoot_is_good) {
            if (!isGood) {
                return false;
            }
        }
        // A shot needs the cooldown spent and at least one zidan left. On success, both the
        // cooldown and the zidan are spent at once, even though the projectile leaves later.
        if (shootTime>0) { 
            return false; 
        }
        if (zidanNum < 1)
        {
            return false;
        }
        if (sdata.is_shoot_sound_loop != 0) {
            StartShootSound();
        }
        // atk is captured now, so any later change to it does not affect this shot.
        int shootatk = atk;
        // The projectile is created after atk_ani_shoot_time divided by atkSpeedPer. If the target
        // is still alive at that moment, targetV3 is replaced with its current aim point, so the
        // shot follows a target that moved during the wind-up. Soldiers may swap in the
        // skin_zidan_id for their level.
        iT_zidan = this.Later(() =>
        {
            if (sdata.is_shoot_sound_loop == 0)
            {
                OnceShootSound();
            }
            if (targetObj != null && !targetObj.IsDead())
            {
                targetV3 = targetObj.myTargetV3;
            }
            Vector3 fire_v3 = fireTrans.position;
            Quaternion fire_q = fireTrans.rotation;
            float use_sha_dis = sdata_accuracy;
            SBingZhonglvTable slv;
            string mobj_id = sdata.zidan_id;
            if (sdata.type == (int)XFightObjectType.SOLDIER)
            {
                slv = XStaticMgr.instance.GetSBingZhonglvTable(sdata.id, lv);
                if (slv != null && !string.IsNullOrEmpty(slv.skin_zidan_id))
                {
                    mobj_id = slv.skin_zidan_id;
                }
            }
            SZiDanTable zidan = XStaticMgr.instance.GetZiDan(mobj_id);
            if (zidan == null) { return; }
            // move_type selects the projectile. 投掷 builds an arc shot whose spread uses the radius
            // of the next zidan row. 追踪 homes in on targetObj, or falls back to a plain shot when
            // there is no target. 普通 is a plain shot. Any other value fires nothing, but the
            // muzzle effect still plays.
            switch (zidan.move_type)
            {
                case "投掷":
                    SZiDanTable next = XStaticMgr.instance.GetZiDan(zidan.next_id);
                    float sansheRadiusAoe = XAccuracyTool.GetSansheRadiusAoe(0.25f, next.zidan_radius, use_sha_dis);
                    XLiuDanLineZiDanObject.Create(mobj_id, isGood, fire_v3, targetV3, shootatk, sansheRadiusAoe, sdata.id, this);
                    break;
                case "追踪":
                    if (targetObj != null) {
                        XZidanFollowObject.Create(mobj_id, fire_v3, targetObj, shootatk, sdata.id, this);
                    } else
                    {
                        float sansheRadiusNormal = XAccuracyTool.GetSansheRadius(0.5f, 1.8f, use_sha_dis);
                        XZidanObject.Create(mobj_id, isGood, fire_v3, targetV3, shootatk, sansheRadiusNormal, sdata.id, this);

                    }
                    break;
                case "普通":
                    float sansheRadiusDefault = XAccuracyTool.GetSansheRadius(0.5f, 1.8f, use_sha_dis);
                    XZidanObject.Create(mobj_id, isGood, fire_v3, targetV3, shootatk, sansheRadiusDefault, sdata.id, this);
                    break;
                default:
                    break;
            }
            if (!string.IsNullOrEmpty(fire_eff_name)) {
                GameObject eff = XTools.ClonePoolEff(fire_eff_name);
                eff.transform.position = fire_v3;
                eff.transform.rotation = fire_q;
            }
        }, sdata.atk_ani_shoot_time / atkSpeedPer());
        shootTime = sdata_attack_cd;
        zidanNum--;
        return true;
    }

    public bool isShootIng() {
        return shootTime > 0;
    }
    /// <summary>
    /// Starts a reload only when nothing else is running: no reload in progress, the cooldown spent
    /// and no zidan left. Calling it repeatedly has no extra effect.
    /// </summary>
    public void AddZidanNum () {
        if (addZidanNumTime > 0 || shootTime > 0) { return; }
        if (
            zidanNum > 0) { return; }
        addZidanNumTime = sdata_loading_time;
    }
    public bool isAddZidanNum()
    {
        return addZidanNumTime > 0;
    }
    protected void SetZidanNum(int aZidanNum)
    {
        zidanNum = aZidanNum;
    }

    /// <summary>
    /// 是否已死亡
    /// </summary>
    public bool IsDead() { return hp<=0 || gameObject==null || !gameObject.activeSelf; }

    /// <summary>
    /// Scales the shot delay by the ratio of animation length to cooldown. With atk_ani_time 1 and
    /// attack_cd 0.5 the ratio is 2, which halves atk_ani_shoot_time. A non-positive atk_ani_time
    /// means no scaling.
    /// </summary>
    protected float atkSpeedPer()
    {
        if (sdata.atk_ani_time <= 0) { return 1; }
        return sdata.atk_ani_time / sdata_attack_cd;
    }

    /// <summary>
    /// Each object plays at most one looping sound; StopShootSound releases it by its name.
    /// </summary>
    void StartShootSound() {
        if (shootSound == null)
        {
            if (!string.IsNullOrEmpty(sdata.shoot_sound))
            {
                shootSound = XSoundSLimit.instance.PlayNoDestroy(sdata.shoot_sound);
            }
        }
    }
    void StopShootSound()
    {
        if (shootSound != null) {
            XSoundSLimit.instance.Destroy(shootSound, sdata.shoot_sound);
            shootSound = null;
        }
    }
    void OnceShootSound() {
        if (!string.IsNullOrEmpty(sdata.shoot_sound))
        {
            XSoundSLimit.instance.PlaySpatial(sdata.shoot_sound, transform.position);
        }
    }

    public void SetFireEffName(string name) {
        fire_eff_name = name;
    }

    /// <summary>
    /// The marker appears only on the object that XGame holds as jiHuoObj, and this is checked
    /// every frame.
    /// </summary>
    void UpdateJiHuoIcon() {
        bool show = XGame.instance.jiHuoObj == this;
        ShowJiHuoIcon(show);
    }
    void ShowJiHuoIcon(bool isShow) {
        // The marker is created on first use, 2.25 units above the pivot, and after that only
        // toggled.
        if (isShow && jihuo_point == null) {
            jihuo_point = XTools.Clone("prefabs/item/effects_jihuo_B");
            jihuo_point.transform.SetParent(transform);
            jihuo_point.transform.localPosition = Vector3.zero;

            Vector3 pos_v3 = jihuo_point.transform.localPosition;
            pos_v3.y += 2.25f;
            jihuo_point.transform.localPosition = pos_v3;
        }
        if (jihuo_point!=null && jihuo_point.activeSelf!=isShow) {
            jihuo_point.SetActive(isShow);
        }
        // World rotation is reset on every call, so the marker stays upright however this object
        // turns.
        if (jihuo_point!=null) {
            jihuo_point.transform.rotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// Test hooks. SimDecHp applies bullet-type damage with no hit position, and SimDead runs the
    /// full death sequence. SimDestroy tears the object down and destroys it at once, with no death
    /// visuals, rewards or delay.
    /// </summary>
    public void SimDecHp(int atk) {
        DecHp(atk, new Vector3(), "子弹");
    }
    public void SimDead() {
        MyOnDeadAnim();
    }
    public void SimDestroy() {
        MyOnDead();
        Destroy(gameObject);
    }
}
