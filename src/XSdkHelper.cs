/*
 * Wraps the XSdk singleton for the game: it registers and initialises the SDK, keeps one A/B
 * choice in PlayerPrefs, runs rewarded, banner and full-screen ads, forwards redeem-code calls and
 * builds analytics events. The A/B choice lives in the private ABtest_config string.
 * SetABTestDefault, the SDK_Set_ABtest_config setter or a value saved in an earlier run fills it,
 * and the first value written to prefs is kept in later runs. Force_AB, UseAPack and UseBPack only
 * compare that string. Each Log_ method starts from GetLogCommonParams, adds its own fields, and
 * passes the dictionary with one k_event_type constant to XSdk.instance.Log.
 */
using System.Collections.Generic;
using UnityEngine;
public class XSdkHelper
{
    /// <summary>
    /// The numbers line up with the ints SetABTestDefault reads: none (-1) and a (1) both select
    /// Aslow there, b (2) selects Bfast, and sdk_config (0) or any other value falls through to
    /// use_config.
    /// </summary>
    public enum ABChoose
    {
        none = -1,
        sdk_config = 0,
        a = 1,
        b = 2,
    }
    /// <summary>
    /// Aslow and Bfast are the only two values that make Force_AB true. Whichever is saved to prefs
    /// first is restored in later runs.
    /// </summary>
    public const string ABtest_Astr = "Aslow";
    public const string ABtest_Bstr = "Bfast";
    public const string ABtest_key = "zhijianABciliu";
    /// <summary>
    /// When ABtest_config holds this value, Force_AB, UseAPack and UseBPack all read false.
    /// SetABTestDefault sets it without saving it, so a later SDK value can still be stored.
    /// </summary>
    public const string ABtest_use_config = "use_config";

    /// <summary>
    /// Event names passed as the first argument to XSdk.instance.Log; the Log_ methods below each
    /// send one of them.
    /// </summary>
    public const string k_event_type_init = "init";
    public const string k_event_type_guide = "guide";
    public const string k_event_type_levelup = "levelup";
    public const string k_event_type_ad_request = "request";
    public const string k_event_type_ad_send = "send";
    public const string k_event_type_ad_button_show = "button_show";
    public const string k_event_type_ad_button_click = "button_click";
    public const string k_event_type_ad_show = "show";
    public const string k_event_type_ad_show_end = "show_end";
    public const string k_event_type_task = "task";
    public const string k_event_type_unlock = "unlock";
    public const string k_event_type_otherlevelup = "otherlevelup";
    public const string k_event_type_totalonlinetime = "totalonlinetime";
    public const string k_event_type_fps = "fps";
    public const string k_event_type_superbig_start_end = "superbig_start_end";
    public const string k_event_type_spring2023_commitfish = "spring2023_commitfish";

    /// <summary>
    /// Sent as "app_id" in every event built from GetLogCommonParams.
    /// </summary>
    private static string k_app_id = "YOUR_APP_ID";

    public static string DeviceID = string.Empty;
    /// <summary>
    /// The current A/B choice. It stays empty until SetABTestDefault or the SDK setter runs, so all
    /// three A/B flags read false before then.
    /// </summary>
    static string ABtest_config = "";
    public static string OaId = "";

    #region 广告 位置描述
    /// <summary>
    /// 广告翻倍
    /// </summary>
    public static string k_position_type_xunluo = "巡逻奖励";
    /// <summary>
    /// Callers pass position strings like these as position and position_type to the rewarded-ad
    /// wrappers, which copy them into the ad_position and ad_position_type fields of each ad event.
    /// </summary>
    public static string k_position_xunluo_dou_lingqu = "巡逻奖励 双倍领取";

    public static string k_position_type_rouge = "局内肉鸽";
    public static string k_position_rouge_allin = "局内肉鸽 全都要";
    public static string k_position_rouge_change = "局内肉鸽 换一批";

    /// <summary>
    /// 资源获取
    /// </summary>
    public static string k_position_type_getziyuan = "补充资源";

    public static string k_position_money_bing_lv = "被动补充金币 兵种等级升级";
    public static string k_position_money_item_lv = "被动补充金币 道具等级升级";
    public static string k_position_beidong_danyao = "被动补充弹药 开始游戏";
    public static string k_position_beidong_danya_youhao = "被动补充弹药和油耗 开始游戏";
    public static string k_position_zhudong_qiyou = "主动补充油耗 主界面";
    public static string k_position_zhudong_danyao = "主动补充弹药 主界面";
    public static string k_position_zhudong_zuanshi = "主动补充钻石 主界面";
    public static string k_position_zhudong_money = "主动补充金钱 主界面";

    /// <summary>
    /// 局内道具
    /// </summary>
    public static string k_position_type_fight_item = "局内道具";

    public static string k_position_xunluo_fight_ramdon_item = "局内随机道具";

    /// <summary>
    /// 复活
    /// </summary>
    public static string k_position_type_fight_revive = "局内复活";

    public static string k_position_fight_revive_time = "局内时间复活";
    public static string k_position_fight_revive_car = "局内基地车复活";


    /// <summary>
    /// Can be passed as scene_describe; it reaches only the rit_scene_describe field of the show
    /// event.
    /// </summary>
    public static string k_scene_describe_unkown = "0";
    #endregion
    #region 资源 ABTEST 配置
    /// <summary>
    /// SDK 获取之后的当前 ABTest
    /// </summary>
    public static string SDK_Set_ABtest_config
    {
        // Write-only. The value becomes current only if prefs had no saved choice yet. For
        // example, if an earlier run saved Bfast, SetABTestDefault restores Bfast, and a later
        // Aslow sent here is dropped.
        set
        {
            string abstr = value;
            if (SaveABConfig(abstr))
            {
                ABtest_config = abstr;
            }
        }
    }
    /// <summary>
    /// 可记录的 AB测试 key
    /// </summary>
    const string ABConfig_Save_Key = "abconfig";

    /// <summary>
    /// 使用默认的 1 =Aslow  2=Bfast
    /// </summary>
    /// <param name="v"></param>
    public static void SetABTestDefault(int v)
    {
        //读取记录
        var configInPrefs = PlayerPrefs.GetString(ABConfig_Save_Key, string.Empty);
        // A saved record wins over v. The method returns here without writing prefs again.
        if (!string.IsNullOrEmpty(configInPrefs))
        {
            ABtest_config = configInPrefs;
            Debug.Log("ABConfig use Prefs save:" + ABtest_config);
            return;
        }

        // 1 or -1 selects Aslow and 2 selects Bfast, and both are saved. Any other v sets
        // use_config without saving, so prefs stay empty and the SDK setter can still store the
        // first value it receives.
        if (v == 1 || v == -1)
        {
            ABtest_config = ABtest_Astr;
            SaveABConfig(ABtest_config);
        }
        else
        if (v == 2)
        {
            ABtest_config = ABtest_Bstr;
            SaveABConfig(ABtest_config);
        }
        else
        {
            ABtest_config = ABtest_use_config;
        }
    }
    /// <summary>
    /// Write-once store. It returns true only when prefs held nothing and the value was written,
    /// which is how the SDK setter knows whether its value became the kept one.
    /// </summary>
    static bool SaveABConfig(string abstr)
    {
        //没有记录时才写入
        string configInPrefs = PlayerPrefs.GetString(ABConfig_Save_Key, string.Empty);
        if (string.IsNullOrEmpty(configInPrefs))
        {
            PlayerPrefs.SetString(ABConfig_Save_Key, abstr);
            Debug.Log("ABConfig Save:  " + abstr);
            return true;
        }
        return false;
    }
    /// <summary>
    /// 是否强制指定AB
    /// </summary>
    public static bool Force_AB
    {
        get
        {
            // True only for an exact match with Aslow or Bfast; use_config or an empty string
            // gives false.
            return (ABtest_config == ABtest_Astr || ABtest_config == ABtest_Bstr);
        }
    }

    /// <summary>
    /// 是否使用A方案
    /// </summary>
    public static bool UseAPack
    {
        get
        {
            return (ABtest_config == ABtest_Astr);
        }
    }
    /// <summary>
    /// 是否使用B方案
    /// </summary>
    public static bool UseBPack
    {
        get
        {
            return (ABtest_config == ABtest_Bstr);
        }
    }
    #endregion

    /// <summary>
    /// Registers the platform type first, then runs the setup inside XTools.NetCheckRetry. That
    /// setup points FangChenMiCB at Application.Quit and starts Init. initDoneCb runs from Init's
    /// completion callback, so it fires only after Init reports back.
    /// </summary>
    public static void Reg(System.Action initDoneCb)
    {
        XSdk.instance.Reg<XSdkPlatformZiJie>();
        XTools.NetCheckRetry(() =>
        {
            SetFangchenmiCallback(Application.Quit);
            XSdk.instance.Init(() =>
            {
                Debug.Log("XSdk 初始");
                initDoneCb?.Invoke();
            });
        });
    }


    public static void SetUserUniqueID()
    {
        XSdk.instance.SetUserUniqueID();
    }

    /// <summary>
    /// Replaces whatever callback XSdk.instance held before; Reg sets it to Application.Quit.
    /// </summary>
    public static void SetFangchenmiCallback(System.Action cb)
    {
        XSdk.instance.FangChenMiCB = cb;
    }

    public static void GuangGaoReward(System.Action cb, string position, string position_type, string scene_describe, System.Action fail_cb = null, System.Action load_fail_cb = null)
    {
        // The local function captures these two flags, so the mute state from before the ad is put
        // back afterwards. Example: music at ban 0 and sound on becomes ban 1, sound off and
        // sounds paused, then returns to ban 0, sound on and sounds unpaused. Any nonzero ban
        // comes back as 1.
        var is_music_ban = false;
        var is_sound_ban = false;
        void set_sounds(bool isPause)
        {
            if (isPause)
            {
                is_music_ban = XMusic.ban != 0;
                is_sound_ban = !XSound.IsOnOff();
                XMusic.ban = 1;
                XSound.OnOff(false);
                // Sounds are paused only if sound was on, so the restore branch unpauses only what
                // this call paused.
                if (!is_sound_ban)
                {
                    XSound.PauseAllSound(true);
                }
            }
            else
            {
                XMusic.ban = is_music_ban ? 1 : 0;
                XSound.OnOff(!is_sound_ban);
                if (!is_sound_ban)
                {
                    XSound.PauseAllSound(false);
                }
            }
        }
        // The order is save, freeze updates, mute, log the click and show events, then open the
        // loading panel before asking for the ad. Each outcome callback below reverses the panel,
        // update and sound steps before logging show_end.
        XPlayerController.actionBigSave();
        XUpdate.Pause();
        set_sounds(true);
        Log_button_click(position, position_type, scene_describe);
        Log_show(position, position_type, scene_describe);
        var loadui = XLoadingUiSmall.Open();
        XSdk.instance.GuangGaoReward(() =>
        {
            // Reward path: the caller's cb runs before show_end is logged with the success result
            // string.
            Debug.Log("XSdkHelper.GuangGao succ");
            loadui.Close();
            XUpdate.Resume();
            set_sounds(false);
            cb?.Invoke();
            Log_show_end(position, position_type, scene_describe, "成功");
        }
        , () =>
        {
            // Closed without reward: fail_cb runs first, then a tip is shown and show_end records
            // the no-reward result.
            Debug.Log("XSdkHelper.GuangGao close noreward");
            loadui.Close();
            XUpdate.Resume();
            set_sounds(false);
            fail_cb?.Invoke();
            XTips.Tip("抱歉，广告异常关闭，未能获取奖励");
            Log_show_end(position, position_type, scene_describe, "无奖励关闭");
        }
        , () =>
        {
            // Load failure: unlike the no-reward path, the tip is shown before load_fail_cb runs.
            Debug.Log("XSdkHelper.GuangGao load fail");
            loadui.Close();
            XUpdate.Resume();
            set_sounds(false);
            XTips.Tip("广告视频加载失败");
            load_fail_cb?.Invoke();
            Log_show_end(position, position_type, scene_describe, "加载失败");
        }
        , () =>
        {
            // The fourth callback only closes the loading panel.
            loadui?.Close();
        });
    }

    /// <summary>
    /// Same flow as GuangGaoReward but routed to XSdk.instance.GuangGaoReward_two. The analytics
    /// events it sends carry identical names and fields, so the two paths differ only in their
    /// debug log text.
    /// </summary>
    public static void GuangGaoReward_two(System.Action cb, string position, string position_type, string scene_describe, System.Action fail_cb = null, System.Action load_fail_cb = null)
    {
        var is_music_ban = false;
        var is_sound_ban = false;
        void set_sounds(bool isPause)
        {
            if (isPause)
            {
                is_music_ban = XMusic.ban != 0;
                is_sound_ban = !XSound.IsOnOff();
                XMusic.ban = 1;
                XSound.OnOff(false);
                if (!is_sound_ban)
                {
                    XSound.PauseAllSound(true);
                }
            }
            else
            {
                XMusic.ban = is_music_ban ? 1 : 0;
                XSound.OnOff(!is_sound_ban);
                if (!is_sound_ban)
                {
                    XSound.PauseAllSound(false);
                }
            }
        }
        XPlayerController.actionBigSave();
        XUpdate.Pause();
        set_sounds(true);
        Log_button_click(position, position_type, scene_describe);
        Log_show(position, position_type, scene_describe);
        var loadui = XLoadingUiSmall.Open();
        XSdk.instance.GuangGaoReward_two(() =>
        {
            Debug.Log("XSdkHelper.GuangGao_two succ");
            loadui.Close();
            XUpdate.Resume();
            set_sounds(false);
            cb?.Invoke();
            Log_show_end(position, position_type, scene_describe, "成功");
        }
        , () =>
        {
            Debug.Log("XSdkHelper.GuangGao_two close noreward");
            loadui.Close();
            XUpdate.Resume();
            set_sounds(false);
            fail_cb?.Invoke();
            XTips.Tip("抱歉，广告异常关闭，未能获取奖励");
            Log_show_end(position, position_type, scene_describe, "无奖励关闭");
        }
        , () =>
        {
            Debug.Log("XSdkHelper.GuangGao_two load fail");
            loadui.Close();
            XUpdate.Resume();
            set_sounds(false);
            XTips.Tip("广告视频加载失败");
            load_fail_cb?.Invoke();
            Log_show_end(position, position_type, scene_describe, "加载失败");
        }
        , () =>
        {
            loadui?.Close();
        });
    }

    /// <summary>
    /// Read straight from the SDK on each access; nothing is cached here.
    /// </summary>
    public static bool GuangGaoRewardCached
    {
        get
        {
            return XSdk.instance.GuangGaoCached;
        }
    }

    public static bool GuangGaoRewardCached_two
    {
        get
        {
            return XSdk.instance.GuangGaoCached_two;
        }
    }

    public static void GuangGaoBannerShow()
    {
        XSdk.instance.GuangGaoBannerShow();
    }

    public static void GuangGaoBannerClose()
    {
        XSdk.instance.GuangGaoBannerClose();
    }

    public static bool IsGuangGaoBannerShow()
    {
        return XSdk.instance.IsGuangGaoBannerShow();
    }

    /// <summary>
    /// Unlike the rewarded wrappers, this does not pause updates, change sound or log analytics. It
    /// only shows and closes the loading panel around the ad.
    /// </summary>
    public static void GuangGaoFullScreen(System.Action close_cb = null, System.Action load_fail_cb = null)
    {
        var loadui = XLoadingUiSmall.Open();
        XSdk.instance.GuangGaoFullScreen(() =>
        {
            Debug.Log("XSdkHelper.FSGuangGaoClose");
            loadui.Close();
            close_cb?.Invoke();
        }
        , () =>
        {
            Debug.Log("XSdkHelper.FSGuangGaoLoadFail");
            loadui.Close();
            XTips.Tip("广告视频加载失败");
            load_fail_cb?.Invoke();
        }
        );
    }


    /// <summary>
    /// A new dictionary is built on each call, so every event can add its own fields.
    /// Dictionary.Add throws on a duplicate key, so event fields must not reuse app_id, os or
    /// channel.
    /// </summary>
    private static Dictionary<string, object> GetLogCommonParams()
    {
        var ret = new Dictionary<string, object>();
        ret.Add("app_id", k_app_id);
        ret.Add("os", "android");
        ret.Add("channel", "jrtt");

        return ret;
    }

    public static void Log_init(int initid, string initname, int initresult, string initerror, string network)
    {
        var data = GetLogCommonParams();
        data.Add("initid", initid);
        data.Add("initname", initname);
        data.Add("initresult", initresult);
        data.Add("initerror", initerror);
        data.Add("network", network);
        XSdk.instance.Log(k_event_type_init, data);
    }

    public static void Log_guide(int guideid, string guidedesc)
    {
        var data = GetLogCommonParams();
        data.Add("guideid", guideid);
        data.Add("guidedesc", guidedesc);
        XSdk.instance.Log(k_event_type_guide, data);
    }

    public static void Log_request()
    {
        var data = GetLogCommonParams();
        data.Add("ad_type", "激励视频");
        // The same ad-type string is used for every rewarded-ad event, so they all report the same
        // rit_id.
        data.Add("rit_id", XSdk.instance.GetADRitId("激励视频"));
        XSdk.instance.Log(k_event_type_ad_request, data);
        Debug.Log("Log_request");
    }
    /// <summary>
    /// 发送接口返回值
    /// </summary>
    /// <param name="ad_code"></param>
    public static void Log_send(string ad_code)
    {
        // Only the exact code "2000" maps to the success result; any other code is reported as
        // failure. A null ad_code throws at Equals before anything is logged.
        var result = (ad_code.Equals("2000") ? "成功" : "失败");
        var data = GetLogCommonParams();
        data.Add("ad_type", "激励视频");
        data.Add("rit_id", XSdk.instance.GetADRitId("激励视频"));
        data.Add("ad_code", ad_code);
        data.Add("result", result);
        XSdk.instance.Log(k_event_type_ad_send, data);
        Debug.Log("Log_send : " + ad_code);
    }

    /// <summary>
    /// Public, unlike the click, show and show_end loggers, which only the rewarded wrappers call.
    /// This one is left for the code that displays an ad button.
    /// </summary>
    public static void Log_button_show(string ad_position, string ad_position_type, string rit_scene_describe)
    {
        var data = GetLogCommonParams();
        data.Add("ad_type", "激励视频");
        data.Add("ad_position", ad_position);
        data.Add("ad_position_type", ad_position_type);
        data.Add("rit_id", XSdk.instance.GetADRitId("激励视频"));
        XSdk.instance.Log(k_event_type_ad_button_show, data);
        Debug.Log("Log_button_show : " + ad_position);
    }

    static void Log_button_click(string ad_position, string ad_position_type, string rit_scene_describe)
    {
        var data = GetLogCommonParams();
        data.Add("ad_type", "激励视频");
        data.Add("ad_position", ad_position);
        data.Add("ad_position_type", ad_position_type);
        data.Add("rit_id", XSdk.instance.GetADRitId("激励视频"));
        XSdk.instance.Log(k_event_type_ad_button_click, data);
    }

    /// <summary>
    /// The only ad event that carries a scene: rit_scene is always "0", and rit_scene_describe
    /// comes from the caller.
    /// </summary>
    static void Log_show(string ad_position, string ad_position_type, string rit_scene_describe)
    {
        var data = GetLogCommonParams();
        data.Add("ad_type", "激励视频");
        data.Add("ad_position", ad_position);
        data.Add("ad_position_type", ad_position_type);
        data.Add("rit_id", XSdk.instance.GetADRitId("激励视频"));
        data.Add("rit_scene", "0");
        data.Add("rit_scene_describe", rit_scene_describe);
        XSdk.instance.Log(k_event_type_ad_show, data);
        Debug.Log("Log_show : " + ad_position);
    }

    /// <summary>
    /// result receives one of the three outcome strings chosen by the rewarded-ad callbacks.
    /// </summary>
    static void Log_show_end(string ad_position, string ad_position_type, string rit_scene_describe, string result)
    {
        var data = GetLogCommonParams();
        data.Add("ad_type", "激励视频");
        data.Add("ad_position", ad_position);
        data.Add("ad_position_type", ad_position_type);
        data.Add("rit_id", XSdk.instance.GetADRitId("激励视频"));
        data.Add("result", result);
        XSdk.instance.Log(k_event_type_ad_show_end, data);
        Debug.Log("Log_show_end : " + ad_position + ", " + result);
    }

    /// <summary>
    /// Both levels are sent as given, with no check of their order or difference.
    /// </summary>
    public static void Log_levelup(int aflevel, int beflevel)
    {
        var data = GetLogCommonParams();
        data.Add("aflevel", aflevel);
        data.Add("beflevel", beflevel);
        XSdk.instance.Log(k_event_type_levelup, data);
    }

    public static void Log_otherlevelup(string othertype, int otherid, string othername, int bef, int af)
    {
        var data = GetLogCommonParams();
        data.Add("othertype", othertype);
        data.Add("otherid", otherid);
        data.Add("othername", othername);
        data.Add("bef", bef);
        data.Add("af", af);
        XSdk.instance.Log(k_event_type_otherlevelup, data);
    }

    public static void Log_task(string tasktype, string taskid, string taskname, string taskdesc, int taskresult)
    {
        var data = GetLogCommonParams();
        data.Add("tasktype", tasktype);
        data.Add("taskid", taskid);
        data.Add("taskname", taskname);
        data.Add("taskdesc", taskdesc);
        data.Add("taskresult", taskresult);
        XSdk.instance.Log(k_event_type_task, data);
    }

    public static void Log_unlock(string unlocktype, string unlockid, string unlockname)
    {
        var data = GetLogCommonParams();
        data.Add("unlocktype", unlocktype);
        data.Add("unlockid", unlockid);
        data.Add("unlockname", unlockname);
        XSdk.instance.Log(k_event_type_unlock, data);
    }

    public static void Log_total_online_time(int onlinetime)
    {
        Debug.Log("在线时长：" + onlinetime.ToString() + "秒");
        //按分钟上报
        onlinetime = Mathf.RoundToInt(onlinetime / 60f) * 60;
        var data = GetLogCommonParams();
        data.Add("onlinetime", onlinetime);
        XSdk.instance.Log(k_event_type_totalonlinetime, data);
    }

    public static void Log_fps(int play_id, int play_lev, string scene_id, string coordinate, int fps, string game_set, string cpu, string gpu, string resolution, int ram, float cpu_usage, float ram_usage, float cpu_temp = 0f)
    {
        var data = GetLogCommonParams();
        data.Add("play_id", play_id);
        data.Add("play_lev", play_lev);
        data.Add("scene_id", scene_id);
        data.Add("coordinate", coordinate);
        data.Add("fps", fps);
        data.Add("game_set", game_set);
        data.Add("cpu", cpu);
        data.Add("gpu", gpu);
        data.Add("resolution", resolution);
        data.Add("ram", ram);
        data.Add("cpu_usage", cpu_usage);
        data.Add("ram_usage", ram_usage);
        // cpu_temp defaults to 0 when the caller omits it, so a 0 in the data can mean "not
        // supplied".
        data.Add("cpu_temp", cpu_temp);
        XSdk.instance.Log(k_event_type_fps, data);
    }


    public static void InquireRedeem(string redeemCode, System.Action<string> succCB, System.Action<int, string> failCB)
    {
        // The loading panel stays open until one of the two SDK callbacks fires. It is closed
        // before the caller's callback runs, so that callback can open its own UI.
        var loadui = XLoadingUiSmall.Open();
        XSdk.instance.InquireRedeem(redeemCode, (jsonStr) =>
        {
            loadui.Close();
            succCB?.Invoke(jsonStr);
        }, (i, s) =>
        {
            loadui.Close();
            failCB?.Invoke(i, s);
        });
    }

    public static void ConfirmCode(string redeemCode, System.Action<string> succCB, System.Action<int, string> failCB)
    {
        // Same pattern as InquireRedeem: the panel closes before either the success or failure
        // callback is forwarded.
        var loadui = XLoadingUiSmall.Open();
        XSdk.instance.ConfirmCode(redeemCode, (jsonStr) =>
        {
            loadui.Close();
            succCB?.Invoke(jsonStr);
        }, (i, s) =>
        {
            loadui.Close();
            failCB?.Invoke(i, s);
        });
    }

    public static void OpenUserFeedback()
    {
        XSdk.instance.OpenUserFeedback();
    }

    public static void IOS_RequireIDFA()
    {
        // The SDK's result is discarded. Nothing here records the authorization;
        // Save_IOS_IDFA_hasAuthorized is a separate call.
        XSdk.instance.IOS_RequireIDFA((bool a, string s) => { });
    }

    public static bool IOS_IDFA_UIOpened()
    {
        // A missing key reads as 0, so this is false until Save_IOS_IDFA_Opened(true) has run.
        return (PlayerPrefs.GetInt("IOS_IDFA_UIOpened", 0) != 0);
    }

    public static void Save_IOS_IDFA_Opened(bool isOpened)
    {
        var v = (isOpened) ? 1 : 0;
        // Stored as an int flag, 1 or 0, because this code reads it back through GetInt.
        PlayerPrefs.SetInt("IOS_IDFA_UIOpened", v);
    }

    public static bool IOS_IDFA_hasAuthorized()
    {
        // A missing key reads as 0, so the result stays false until
        // Save_IOS_IDFA_hasAuthorized(true) is called.
        return (PlayerPrefs.GetInt("IOS_IDFA_hasAuthorized", 0) != 0);
    }

    public static void Save_IOS_IDFA_hasAuthorized(bool isAgree)
    {
        var v = (isAgree) ? 1 : 0;
        PlayerPrefs.SetInt("IOS_IDFA_hasAuthorized", v);
    }

    public static void IOS_InAppRating()
    {
        XSdk.instance.IOS_InAppRating();
    }
}
