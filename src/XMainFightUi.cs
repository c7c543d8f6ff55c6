/*
 * Runs the battle HUD. Open clones the HUD prefab and attaches this component. It keeps a
 * per-battle money and experience tally that other code reads and changes through the public
 * members. Each frame, unless XGame's isOverOrIng flag is set, it redraws money, level, wave count
 * and base HP, advances a 40-second next-wave countdown and keeps the joystick's enabled state in
 * step. The countdown ending and the next-wave button both start the next wave through NextWaveGo;
 * the button first pays a reward based on the seconds left.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 战斗界面管理
/// </summary>
public class XMainFightUi : MonoBehaviour
{
    /// <summary>
    /// Only the first instance to wake is stored here; later instances never replace it.
    /// </summary>
    public static XMainFightUi instance;
    private MainFightUi ui;
    private XPlayer xPlayer;
    private XPlayerChapter xPlayerChapter;
    //精灵等级
    private int expLv = 1;
    //连续点击次数
    private int clickNextNum = 0;
    //战场资源获取
    //战斗中资源（爆头，击败击杀者获取货币）
    private long fightMoney;
    //战斗中获取经验
    private long fightExp;
    private XFightJoystick xFightJoystick;
    private Tween expTween;
    
    /// <summary>
    /// The prefab must already carry a MainFightUi, because InitUi fetches it with GetComponent.
    /// </summary>
    public static void Open()
    {
        GameObject go = XTools.Clone("XUIs/fight/main_fight_ui");
        go.AddComponent<XMainFightUi>();
    }

    private void Awake()
	{
        if (instance == null) { 
            instance = this; 
        }
	}

    public long FightExp { get { return fightExp; } }

    public long FightMoney { get { return fightMoney; } }

    private void Start()
    {
        // InitUi must run first, since InitData reads ui.etcJoystick from the ui reference it
        // sets.
        InitUi();
        InitData();
    }

    private void InitUi()
    {
        ui = GetComponent<MainFightUi>();

        ui.nextSlider.fillAmount = 0;

        XTouch.OnClick(ui.backBtn, OnClickBack);
        XTouch.OnClick(ui.nextWaveBtn, OnClickNext);
        XTouch.OnClick(ui.gmBtn, OnClickGM);

        ui.sliderGo.SetActive(true);
        // The GM button is shown only when XMainGame's isGM flag is set.
        bool isShow = XMainGame.instance.isGM;
        ui.gmBtn.gameObject.SetActive(isShow);
    }

    private void InitData()
    {
        
        //给玩家自身1个初始钱，之前那个老的钱不知道在哪。。
        fightMoney = 20;

        //建议直接添加进去
        ui.etcJoystick.SetActive(true);
        // The joystick component is added here at runtime, and UpdateJoystickEnable in every
        // Update relies on this field.
        xFightJoystick = ui.etcJoystick.AddComponent<XFightJoystick>();
        xFightJoystick.etcJoystickAir = ui.etcJoystickAir;

        xPlayer = XDataMgr.instance.GetPlayer();
        xPlayerChapter = XDataMgr.instance.GetPlayerChapter();
    }
	
	private void Update () {
        // While this flag is set only the joystick is switched off, so the countdown and the
        // displays freeze.
        if (XGame.instance.isOverOrIng) {
            UpdateJoystickEnable();
            return;
        }
        CheckNextWaveDescShow();
        UpdateProperty();
        UpdateGameSlider();
        UpdateNextWaveYuJing();
        UpdateJoystickEnable();
    }

    /// <summary>
    /// 显示的各种属性值
    /// </summary>
    private void UpdateProperty()
    {
        string showMoney = XTools.LongToUnit(fightMoney, 2);
        XTools.SetText(ui.moneyText, showMoney);

        UpdateExp();
    }

    /// <summary>
    /// 游戏进度条显示
    /// </summary>
    private void UpdateGameSlider()
    {
        SStageTable table = XStaticMgr.instance.GetStageTable(xPlayerChapter.chapter, xPlayerChapter.stage);
        //显示波数
        int show_section = xPlayerChapter.section;
        // While stage_attacking is 0 the counter reads 0, for example "0/10波", whatever section
        // holds.
        if (xPlayerChapter.stage_attacking == 0)
        {
            show_section = 0;
        }

        string waveStr = string.Format("{0}/{1}波", show_section, table.section_num);
        XTools.SetText(ui.waveText, waveStr);

        // A missing base car shows as 0 HP.
        int show_hp = XGame.instance.baseCar == null ? 0 : XGame.instance.baseCar.Hp;
        XTools.SetText(ui.lifeText, show_hp + "");
    }

    private void UpdateExp() 
    {
        // At most one level is gained per call, so experience of 700 levels up over two frames
        // (700→400→100).
        if (fightExp >= 300)
        {
            fightExp = fightExp - 300;
            expLv++;
            //升级特效
            if (XGame.instance.playerObj != null && !XGame.instance.playerObj.IsDead()) {
                tagTrans = XGame.instance.playerObj.transform;
                effGo = XTools.ClonePoolEff("Test/prefabs/effects/jiwo_lvup");
                effGo.transform.position = tagTrans.position;
            }
        }

        XTools.SetText(ui.expLv, expLv + "");
        // The fill is the remainder over 300, so 150 gives 0.5. Any running tween is killed before
        // a new 0.1-second one starts.
        float tagSld = fightExp / 300f;
        if (ui.expSlider.fillAmount != tagSld)
        {
            if (expTween != null) expTween.Kill(false);
            expTween = ui.expSlider.DOFillAmount(tagSld, 0.1f);
        }

        //升级特效跟随
        if (effGo != null && tagTrans != null)
        {
            //既然是临时的，那咱外面反正有Destroy
            effGo.transform.position = tagTrans.transform.position;
        }
    }

    private GameObject effGo;
    private Transform tagTrans;

    /// <summary>
    /// 预警里面波数进度条显示
    /// </summary>
    private float nextCdTime;

    /// <summary>
    /// When the warning panel appears, the countdown and slider restart from zero. While it is
    /// shown, elapsed seconds fill the slider, so 10 s gives 0.25. At 40 s the countdown resets and
    /// the next wave starts on its own.
    /// </summary>
    private void UpdateNextWaveYuJing()
    {
        bool isShow = XGame.instance.IsShowNextSection();
        //同值不设置
        if (ui.nextWaveGo.activeSelf != isShow) {
            if (isShow) {
                nextCdTime = 0;
                ui.nextSlider.fillAmount = 0f;
            }
            ui.nextWaveGo.SetActive(isShow);
        }
        if (isShow)
        {
            nextCdTime += Time.deltaTime;
            if (nextCdTime >= 40f) {
                nextCdTime = 0;
                NextWaveGo();
            }
            float tagFill = nextCdTime / 40f;
            if (ui.nextSlider.fillAmount != tagFill) {
                ui.nextSlider.fillAmount = tagFill;
            }
        }
    }

    private void CheckNextWaveDescShow()
    {
        // Any mouse button press hides the next-wave description while it is visible.
        if (XTouch.GetMouseButtonAny() && ui.nextWaveDesc.activeSelf) {
            ShowNextWaveYuJing(false);
        }
    }

    private void UpdateJoystickEnable()
    {
        bool isTag = !XGame.instance.isOverOrIng;
        // Update calls this on both of its paths, so the joystick switches off as soon as the flag
        // is set.
        if (xFightJoystick.enabled != isTag) {
            xFightJoystick.enabled = isTag;
        }
    }

    #region 四个点击事件

    /// <summary>
    /// 点击退出：
    /// 暂停游戏界面
    /// </summary>
    private void OnClickBack()
    {
        GameObject go = null;
        // go is captured so confirming in the confirm panel destroys the pause panel. Cancelling
        // reactivates this HUD, which the pause panel's first callback had hidden.
        go = XPauseGameUi.Open(() => {
            this.gameObject.SetActive(false);
            //弹出返回确认
            XPauseGameConfirmUi.Open(() => {
                GameObject.Destroy(go);
            }, () => {
                this.gameObject.SetActive(true);
            }, null);
        }, null, null);
    }

    /// <summary>
    /// 点击下一波按钮：
    /// 
    /// 需求：没清理完也可以点击下一波，但是资源给少些
    /// </summary>
    private void OnClickNext()
    {
        // Presses are ignored while the flag is set.
        if (XGame.instance.isOverOrIng) {
            return;
        }

        //显示金币增加
        if (xPlayerChapter.stage_attacking != 0) {
            //算钱
            long money = XShuZhi.NextWaveMoney((int)(40 - nextCdTime));
            if (money > 0) {
                XPaoAwardUi.Open("money", money, ui.nextWaveBtn.transform);
                actionMoney(money);
            }
        }
        //播放音频
        XSound.Play("XSounds/ui/nextwave");
        NextWaveGo();
    }

    private void ShowNextWaveDesc()
    {
        //提示下一波，显示读条
        ShowNextWaveYuJing(true);
        // The description panel's text is cleared each time it is shown.
        ui.nextWaveText.text = "";
    }

    /// <summary>
    /// 预警界面显示和关闭
    /// </summary>
    private void ShowNextWaveYuJing(bool isshow) {
        if (ui.nextWaveDesc.activeSelf != isshow) {
            ui.nextWaveDesc.SetActive(isshow);
        }
    }

    /// <summary>
    /// 开启下一波
    /// 注：本机前台调用
    /// </summary>
    private void NextWaveGo() {
        // Both the timer path and the button path reset the click counter here before asking the
        // game to advance.
        clickNextNum = 0;
        XGame.instance.NextSection(true);
    }

    /// <summary>
    /// 本地测试
    /// </summary>
    private void OnClickGM() {
        XImGM.Open();
    }

    #endregion

    #region 战中资源点

    /// <summary>
    /// 消费金币：
    /// 失败返回-1，成功返回0
    /// </summary>
    /// <param name="money"></param>
    /// <returns></returns>
    public int DrawMoney(int money) {
        // A shortfall leaves the balance untouched and returns -1. An exact match is allowed, so
        // 20 minus 20 leaves 0.
        int ret = -1;
        if (fightMoney >= money) {
            fightMoney -= money;
            ret = 0;
        }
        return ret;
    }

    /// <summary>
    /// 增加属性
    /// </summary>
    /// <param name="money"></param>
    /// <param name="exp"></param>
    public void AddProperty(long money, long exp) {
        // No checks are made, so negative values pass straight through. Experience added here
        // becomes levels on later UpdateExp calls.
        fightMoney += money;
        fightExp += exp;
    }

    #endregion

    /// <summary>
    /// 获取摇杆
    /// </summary>
    /// <returns></returns>
    public XFightJoystick fightJoystick() {
        // Returns null until Start has run InitData.
        return xFightJoystick;
    }


    #region 统一事件，资源变化

    /// <summary>
    /// 增减钱
    /// </summary>
    /// <param name="money"></param>
    /// <returns></returns>
    public int actionMoney(long money) {
        // Zero is rejected with -1. A negative amount is applied only if the balance stays at or
        // above zero: with 20, -25 is refused and -20 gives 0.
        if (money == 0) {
            return -1;
        }
        if (money < 0 && fightMoney + money < 0) {
            return -1;
        }
        fightMoney += money;
        return 0;
    }

    /// <summary>
    /// 增减经验
    /// </summary>
    /// <param name="exp"></param>
    /// <returns></returns>
    public int actionExp(long exp) {
        // The same rules as actionMoney apply to experience.
        if (exp == 0) {
            return -1;
        }
        if (exp < 0 && fightExp + exp < 0) {
            return -1;
        }
        fightExp += exp;
        return 0;
    }
    
    #endregion


}
