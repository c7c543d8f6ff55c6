/*
 * Routes the game's SDK requests to whichever XSdkPlatformBase component Reg attached: init, two
 * rewarded-ad slots, banner, full-screen ad, logging, protocol pages, redeem codes and device
 * queries. When no platform is registered, XSdk simulates a result after one real second instead.
 * The platform reports outcomes by calling XSdk's On* methods, which only queue work; XSdk.Update
 * drains that queue, so game callbacks run inside a Unity frame. Each ad request stores its
 * callbacks in fields, and any outcome for that slot clears them. XSdkCallback repeats the queue
 * for its public delegate fields. XSdkPlatformBase supplies do-nothing defaults plus per-frame
 * hooks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Lives on the persistent GameObject named Sdk, reached through instance. Reg must run before Init
/// and the ad calls, or every call takes its fallback branch.
/// </summary>
public  class XSdk : MonoBehaviour
{
    static private XSdk instance_;
    static  public XSdk instance
    {
        get
        {
            if (instance_ == null)
            {
                // Created lazily. getInstance reuses an existing GameObject named Sdk, and its
                // XSdk component if it has one, so a scene object with that name is adopted.
                instance_ = getInstance<XSdk>("Sdk");
            }
            return instance_;
        }
    }

    /// <summary>
    /// Looks up or creates the shared GameObject named instance; StartInvokeAfter uses it to host
    /// delay coroutines on an XInstance.
    /// </summary>
    static public T getInstance<T>() where T : Component
    {
        return getInstance<T>("instance");
    }

    static public T getInstance<T>(string a_name) where T : Component
    {
        // GameObject.Find matches by name and only sees active objects, so an inactive object with
        // the same name leads to a second one being created.
        GameObject l_go = GameObject.Find(a_name);
        if (l_go == null)
        {
            l_go = new GameObject(a_name);
            // Only objects created here are marked to survive scene loads; an object found in the
            // scene keeps its own lifetime.
            DontDestroyOnLoad(l_go);
        }
        T l_cp = l_go.GetComponent<T>();
        if (l_cp == null)
        {
            l_cp = l_go.AddComponent<T>();
        }
        return l_cp;
    }

    /// <summary>
    /// Set only by Reg. While it is null, every API below uses its fallback branch or does nothing.
    /// </summary>
    private XSdkPlatformBase platform;



    /// <summary>
    /// Pending callbacks for the current request of each kind, one set per ad slot. A new request
    /// in the same slot overwrites the callbacks of one still pending, and the earlier caller is
    /// never answered.
    /// </summary>
    private Action init_cb;
    private Action guanggao_cb;
    private Action guanggao_fail_cb;
    private Action guanggao_load_fail_cb;
    private Action guanggao_cb_two;
    private Action guanggao_fail_cb_two;
    private Action guanggao_load_fail_cb_two;
    private Action guanggao_fullscreen_close_cb;
    private Action guanggao_fullscreen_load_fail_cb;




    /// <summary>
    /// If a T is already on this GameObject, Reg returns without touching platform. Calling Reg
    /// twice therefore keeps the first registration, and a T added some other way is never used.
    /// Registering a second, different type replaces platform.
    /// </summary>
    public void Reg<T>() where T : XSdkPlatformBase
    {
        if (gameObject.GetComponent<T>() != null)
        {
            return;
        }
        var t = gameObject.AddComponent<T>();
        this.platform = t;
    }

    #region    初始化

    /// <summary>
    /// The fallback fires OnInit after one real second, so the callback never runs inside Init
    /// itself.
    /// </summary>
    public void Init(Action cb)
    {
        UnityEngine.Debug.Log("XSdk Init");
        init_cb = cb;

        if (platform != null)
        {
            platform.Init();
        }
        else
        {
            StartInvokeAfter(() => {
                OnInit();
            }, 1, true);
        }
    }

    /// <summary>
    /// Only queues work. The stored init callback is read when Update drains the queue, not now. It
    /// is cleared after one call, so a second OnInit does nothing unless plus_cb is given. plus_cb
    /// runs after init_cb in the same frame.
    /// </summary>
    public void OnInit(Action plus_cb = null)
    {
        QueueOnMainThread(() =>
        {
            UnityEngine.Debug.Log("XSdk OnInit");
            new Action(() => {
                if (init_cb != null)
                {
                    init_cb();
                    init_cb = null;
                }
                if (plus_cb != null)
                {
                    plus_cb();
                    plus_cb = null;
                }
            })();
        });
    }
    #endregion
   
    /// <summary>
    /// Has no fallback: without a platform only the log line is written.
    /// </summary>
    public void SetUserUniqueID()
    {
        UnityEngine.Debug.Log("XSdk SetUserUniqueID");
        if (platform != null)
        {
            platform.SetUserUniqueID();
        }
        else
        {
            
        }
    }
    #region 激励广告API
    /// <summary>
    /// Reports true when no platform is registered, matching the fallback that reports the reward
    /// as earned after one second.
    /// </summary>
    public bool GuangGaoCached
    {
        get
        {
            return platform == null ? true : platform.IsRewardAdLoaded;
        }
    }

    /// <summary>
    /// open_ad runs before the platform shows the ad, and only when a platform exists. The fallback
    /// skips it and reports success through OnGuangGao one real second later.
    /// </summary>
    public void GuangGaoReward(Action cb, Action fail_cb, Action load_fail_cb, Action open_ad = null)
    {
        UnityEngine.Debug.Log("XSdk GuangGao");

        guanggao_cb = cb;
        guanggao_fail_cb = fail_cb;
        guanggao_load_fail_cb = load_fail_cb;

        if (platform != null)
        {
            if (open_ad != null)
            {
                open_ad();
            }
            platform.GuangGaoReward();
        }
        else
        {
            StartInvokeAfter(()=>{
                OnGuangGao();
            }, 1, true);
        }

       
    }

    /// <summary>
    /// Whichever outcome is drained first consumes the slot. All three callbacks are cleared after
    /// it runs, so a later outcome for the same request finds nulls and only logs.
    /// </summary>
    public void OnGuangGao()
    {
        QueueOnMainThread(() =>
        {
            UnityEngine.Debug.Log("XSdk OnGuangGao");
            if (guanggao_cb != null)
            {
                guanggao_cb();
            }
            guanggao_cb = null;
            guanggao_fail_cb = null;
            guanggao_load_fail_cb = null;
        });
    }

    /// <summary>
    /// Covers an ad that loaded but did not pay out, separate from OnGuangGaoLoadFail; the demo
    /// platform calls this when its ad view reports is_over false.
    /// </summary>
    public void OnGuangGaoFail()
    {
        QueueOnMainThread(() =>
        {
            UnityEngine.Debug.Log("XSdk OnGuangGaoFail");
            if (guanggao_fail_cb != null)
            {
                guanggao_fail_cb();
            }
            guanggao_cb = null;
            guanggao_fail_cb = null;
            guanggao_load_fail_cb = null;
        });
    }


    /// <summary>
    /// Used when the ad could not be loaded; the demo platform does not call it.
    /// </summary>
    public void OnGuangGaoLoadFail()
    {
        QueueOnMainThread(() =>
        {
            UnityEngine.Debug.Log("XSdk OnGuangGaoLoadFail");
            if (guanggao_load_fail_cb != null)
            {
                guanggao_load_fail_cb();
            }
            guanggao_cb = null;
            guanggao_fail_cb = null;
            guanggao_load_fail_cb = null;
        });

    }

    /// <summary>
    /// Second rewarded slot with its own callback fields, so one request in each slot can be
    /// pending at once without overwriting the other.
    /// </summary>
    public bool GuangGaoCached_two
    {
        get
        {
            return platform == null ? true : platform.IsRewardAdLoaded_two;
        }
    }

    public void GuangGaoReward_two(Action cb, Action fail_cb, Action load_fail_cb, Action open_ad = null)
    {
        UnityEngine.Debug.Log("XSdk GuangGao_two");
        guanggao_cb_two = cb;
        guanggao_fail_cb_two = fail_cb;
        guanggao_load_fail_cb_two = load_fail_cb;
        if (platform != null)
        {
            if (open_ad != null)
            {
                open_ad();
            }
            platform.GuangGaoReward_two();
        }
        else
        {
            StartInvokeAfter(() => {
                OnGuangGao_two();
            }, 1, true);
        }
    }

    /// <summary>
    /// Follows the same rule as OnGuangGao, but clears only the _two fields.
    /// </summary>
    public void OnGuangGao_two()
    {
        QueueOnMainThread(() =>
        {
            UnityEngine.Debug.Log("XSdk OnGuangGao_two");
            if (guanggao_cb_two != null)
            {
                guanggao_cb_two();
            }
            guanggao_cb_two = null;
            guanggao_fail_cb_two = null;
            guanggao_load_fail_cb_two = null;
        });
    }

    public void OnGuangGaoFail_two()
    {
        QueueOnMainThread(() =>
        {
            UnityEngine.Debug.Log("XSdk OnGuangGaoFail_two");
            if (guanggao_fail_cb_two != null)
            {
                guanggao_fail_cb_two();
            }
            guanggao_cb_two = null;
            guanggao_fail_cb_two = null;
            guanggao_load_fail_cb_two = null;
        });
    }

    public void OnGuangGaoLoadFail_two()
    {
        QueueOnMainThread(() =>
        {
            UnityEngine.Debug.Log("XSdk OnGuangGaoLoadFail_two");
            if (guanggao_load_fail_cb_two != null)
            {
                guanggao_load_fail_cb_two();
            }
            guanggao_cb_two = null;
            guanggao_fail_cb_two = null;
            guanggao_load_fail_cb_two = null;
        });
    }
    #endregion


    #region Banner广告API
    [HideInInspector]
    public bool IsRealNameSuccess;
    //是否正在展示banner
    private bool isGuangGaoBannerShow = false;
    /// <summary>
    /// The flag changes only when a platform exists, so without one IsGuangGaoBannerShow stays
    /// false. It records what was asked of the platform, not whether a banner actually appeared.
    /// </summary>
    public void GuangGaoBannerShow()
    {
        if (platform != null)
        {
            platform.GuangGaoBannerShow();
            isGuangGaoBannerShow = true;
        }
        else
        {
        }
    }


    public void GuangGaoBannerClose()
    {
        if (platform != null)
        {
            platform.GuangGaoBannerClose();
            isGuangGaoBannerShow = false;
        }
        else
        {
        }
    }

    public bool IsGuangGaoBannerShow()
    {
       return isGuangGaoBannerShow;
    }

    #endregion


    #region 插屏广告api接口

    /// <summary>
    /// load_fail_cb is optional. Without a platform, the ad is simulated as closed after one real
    /// second, so close_cb still fires.
    /// </summary>
    public void GuangGaoFullScreen(Action close_cb, Action load_fail_cb = null)
    {
        UnityEngine.Debug.Log("XSdk GuangGaoFullScreen");
        guanggao_fullscreen_close_cb = close_cb;
        guanggao_fullscreen_load_fail_cb = load_fail_cb;

        if (platform != null)
        {
            platform.GuangGaoFullScreen();
        }
        else
        {
            StartInvokeAfter(() => {
                OnGuangGaoFullScreenClosed();
            }, 1, true);
        }
    }

    /// <summary>
    /// Both full-screen callbacks are cleared after either outcome, so only one of close and
    /// load-fail runs per request.
    /// </summary>
    public void OnGuangGaoFullScreenClosed()
    {
        QueueOnMainThread(() =>
        {
            UnityEngine.Debug.Log("XSdk OnGuangGaoFullScreenClosed");

            if (guanggao_fullscreen_close_cb != null)
            {
                guanggao_fullscreen_close_cb();
            }
            guanggao_fullscreen_close_cb = null;
            guanggao_fullscreen_load_fail_cb = null;
        });
    }

    public void OnGuangGaoFullScreenLoadFail()
    {
        QueueOnMainThread(() =>
        {
            UnityEngine.Debug.Log("XSdk OnGuangGaoFullScreenLoadFail");

            if (guanggao_fullscreen_load_fail_cb != null)
            {
                guanggao_fullscreen_load_fail_cb();
            }
            guanggao_fullscreen_close_cb = null;
            guanggao_fullscreen_load_fail_cb = null;
        });
    }
    #endregion


    #region 日志API
    /// <summary>
    /// The event name is first mapped by the platform's GetLogEventStr. With no platform, the event
    /// is dropped rather than queued.
    /// </summary>
    public void Log(string a_name, Dictionary<string, object> a_param_s)
    {
        if (platform != null)
        {
            platform.Log(GetLogEventStr(a_name), a_param_s);
        }
    }

    public string GetLogEventStr(string type)
    {
        if (platform != null)
        {
           return  platform.GetLogEventStr(type);
        }
        return type;
    }
    #endregion


    #region 广告位ID API接口

    /// <summary>
    /// Returns an empty string without a platform; the base platform also returns empty for any
    /// type.
    /// </summary>
    public string GetADRitId(string type)
    {
        if (platform != null)
        {
            return platform.GetADRitId(type);
        }
        return "";
    }

    #endregion

    #region    防沉迷回调

    System.Action _fangchenmiCB;
    /// <summary>
    /// Write-only. The callback is read when the queued action runs, so assigning a new one before
    /// the next frame replaces the one that fires.
    /// </summary>
    public System.Action FangChenMiCB
    {
        set{
            _fangchenmiCB = value;
        }
    }
    /// <summary>
    /// Not cleared after firing, unlike the ad callbacks, so every call runs the current callback.
    /// </summary>
    public void OnFangChenMiCallback()
    {
        QueueOnMainThread(() =>
        {
            _fangchenmiCB?.Invoke();
        });
    }

    #endregion

    #region 用户协议，玩家资料单项,年龄适配

    public void OpenUserProtocol()
    {
        UnityEngine.Debug.Log("XSdk OpenUserProtocol");
        if (platform != null)
        {
            platform.OpenUserProtocol();
        }
        else
        {
        }
    }

    public void OpenPrivacyProtocol()
    {
        UnityEngine.Debug.Log("XSdk OpenPrivacyProtocol");
        if (platform != null)
        {
            platform.OpenPrivacyProtocol();
        }
        else
        {
        }
    }

    public void OpenIdentifyProtocol()
    {
        UnityEngine.Debug.Log("XSdk OpenIdentifyProtocol");
        if (platform != null)
        {
            platform.OpenIdentifyProtocol();
        }
        else
        {
        }
    }
    #endregion


    #region 个人信息示范窗口和设置关闭回调

    public void SetPersonalPrivacySettingOnClose(Action onClose)
    {
        UnityEngine.Debug.Log("XSdk SetPersonalPrivacySettingOnClose");
        if (platform != null)
        {
            platform.SetPersonalPrivacySettingOnClose(onClose);
        }
        else
        {
        }
    }

    public void SetPersonalPrivacySettingOnShow(Action onShow)
    {
        UnityEngine.Debug.Log("XSdk SetPersonalPrivacySettingOnShow");
        if (platform != null)
        {
            platform.SetPersonalPrivacySettingOnShow(onShow);
        }
        else
        {
        }
    }

    public void OpenPersonalPrivacySettingsWindow()
    {
        UnityEngine.Debug.Log("XSdk OpenPersonalPrivacySettingsWindow");
        if (platform != null)
        {
            platform.OpenPersonalPrivacySettingsWindow();
        }
    }

    /// <summary>
    /// Returns an empty string without a platform, the same as the base class default.
    /// </summary>
    public string FetchAgeLimitTips()
    {

        UnityEngine.Debug.Log("XSdk FetchAgeLimitTips");
        if (platform != null)
        {
            return platform.FetchAgeLimitTips();
        }
        return string.Empty;
    }
    #endregion


    #region 获取玩家的设备ID

    public string GetDeviceID()
    {
        UnityEngine.Debug.Log("XSdk GetDeviceID");
        if (platform != null)
        {
            return platform.GetDeviceID();
        }
        return string.Empty;
    }

    #endregion


    #region 查询兑换码
    /// <summary>
    /// Without a platform, the query fails after one real second with code -1 and an empty message,
    /// and succCB is not called. The platform path passes both callbacks straight through without
    /// queuing, so the thread they run on depends on the platform.
    /// </summary>
    public void InquireRedeem(string redeemCode, Action<string> succCB, Action<int, string> failCB)
    {
        UnityEngine.Debug.Log("XSdk 查询兑换码");
        if (platform != null)
        {
            platform.Redeem(redeemCode, succCB, failCB);
        }
        else 
        {
            StartInvokeAfter(() => {
                failCB(-1, "");
            }, 1, true);
        }
    }
    #endregion


    #region 使用兑换码
    /// <summary>
    /// Uses the same fallback as InquireRedeem: failure code -1 after one real second.
    /// </summary>
    public void ConfirmCode(string redeemCode, Action<string> succCB, Action<int, string> failCB)
    {
        UnityEngine.Debug.Log("XSdk 使用兑换码");
        if (platform != null)
        {
            platform.ConfirmCode(redeemCode, succCB, failCB);
        }
        else 
        {
            StartInvokeAfter(() => {
                failCB(-1, "");
            }, 1, true);
        }
    }

    #endregion

    #region 打开用户反馈意见（目前只有IOS）
    /// <summary>
    /// Has no fallback: nothing happens without a platform.
    /// </summary>
    public void OpenUserFeedback()
    {
        if (platform != null)
        {
            platform.OpenUserFeedback();
        }
    }
    #endregion

    #region 申请设备IDFA（目前只有IOS）
    //向用户申请IDFA的权限（只有当用户确定游戏时才申请权限比较好）
    public void IOS_RequireIDFA(Action<bool, string> requireCallback)
    {
        if (platform != null)
        {
            platform.IOS_RequireIDFA(requireCallback);
        }
    }
    #endregion


    #region 请求IOS应用内评价，（目前只有IOS就算做的不是很好【不能获取结果】，这两天因为在审核要也没有时间进一步弄完善）
    public void IOS_InAppRating()
    {
        if (platform != null)
        {
            platform.IOS_InAppRating();
        }
     
    }
    #endregion







    #region  队列事件

    /// <summary>
    /// listNoDelayActions collects work from any thread under its own lock. currentActions is a
    /// snapshot list reused each frame.
    /// </summary>
    List<Action> listNoDelayActions = new List<Action>();
    List<Action> currentActions = new List<Action>();
    private void QueueOnMainThread(Action action)
    {
        lock (listNoDelayActions)
        {
            listNoDelayActions.Add(action);
        }
    }
    void Update()
    {
        UpdateDoActions();
    }
    /// <summary>
    /// The unlocked Count check is only a cheap early exit. The copy and clear happen under the
    /// lock, and the actions run after it is released, so a callback that queues more work doesn't
    /// block, and its new action runs next frame. Example: two queued actions are copied, the list
    /// is cleared, and both are invoked in queue order.
    /// </summary>
    private void UpdateDoActions()
    {
        if (listNoDelayActions.Count > 0)
        {
            lock (listNoDelayActions)
            {
                currentActions.Clear();
                currentActions.AddRange(listNoDelayActions);
                listNoDelayActions.Clear();
            }
            for (int i = 0; i < currentActions.Count; ++i)
            {
                currentActions[i]?.Invoke();
            }
        }
    }
    #endregion

    /// <summary>
    /// The coroutine runs on the shared XInstance object rather than on XSdk. Every fallback in
    /// XSdk passes is_realtime true, so WaitForSecondsRealtime ignores Time.timeScale, and a paused
    /// game with scale 0 still gets its simulated result.
    /// </summary>
    public Coroutine StartInvokeAfter(Action cb, float time, bool  is_realtime=false)
    {
        return getInstance<XInstance>().StartCoroutine(InvokeAfter(cb, time, is_realtime));
    }
    /// <summary>
    /// A null action just ends the coroutine after the wait.
    /// </summary>
    IEnumerator InvokeAfter(Action action, float time, bool is_realtime = false)
    {
        if (!is_realtime)
        {
            yield return new WaitForSeconds(time);
        }else
        {
            yield return new WaitForSecondsRealtime(time);
        }
        if (action != null)
        {
            action();
        }
    }

}

/// <summary>
/// Uses the same queue-then-drain pattern as XSdk, but for public delegate fields. It is not a
/// MonoBehaviour, so nothing runs until its owner calls Update. Callbacks are not cleared after
/// firing.
/// </summary>
public class XSdkCallback
{
    public Action cb_OnInit_for_sdk;
    public Action cb_OnGuangGao_for_sdk;
    public Action cb_OnGuangGaoFail_for_sdk;
    public Action cb_OnGuangGaoLoadFail_for_sdk;
    public Action cb_OnGuangGaoFullScreenClosed_for_sdk;
    public Action cb_OnGuangGaoFullScreenLoadFail_for_sdk;
    public Action cb_OnFangChenMiCallback_for_sdk;

    private Action guanggao_cb;
    private Action guanggao_fail_cb;
    private Action guanggao_load_fail_cb;
    private Action guanggao_fullscreen_close_cb;
    private Action guanggao_fullscreen_load_fail_cb;


    /// <summary>
    /// Reads cb_OnInit_for_sdk at drain time, so reassigning it before Update changes which
    /// delegate runs.
    /// </summary>
    public void OnInit()
    {
        QueueOnMainThread(() =>
        {
            if (cb_OnInit_for_sdk != null)
            {
                cb_OnInit_for_sdk();
            }
        });
    }

    public void OnGuangGao()
    {
        QueueOnMainThread(() =>
        {
            if (cb_OnGuangGao_for_sdk != null)
            {
                cb_OnGuangGao_for_sdk();
            }
        });
    }

    public void OnGuangGaoFail()
    {
        QueueOnMainThread(() =>
        {
           
            if (cb_OnGuangGaoFail_for_sdk != null)
            {
                cb_OnGuangGaoFail_for_sdk();
            }
        });
    }

    public void OnGuangGaoLoadFail()
    {
        QueueOnMainThread(() =>
        {

            if (cb_OnGuangGaoLoadFail_for_sdk != null)
            {
                cb_OnGuangGaoLoadFail_for_sdk();
            }
        });
    }

    public void OnGuangGaoFullScreenClosed()
    {
        QueueOnMainThread(() =>
        {
            if (cb_OnGuangGaoFullScreenClosed_for_sdk != null)
            {
                cb_OnGuangGaoFullScreenClosed_for_sdk();
            }
        });
    }

    public void OnGuangGaoFullScreenLoadFail()
    {
        QueueOnMainThread(() =>
        {
            if (cb_OnGuangGaoFullScreenLoadFail_for_sdk != null)
            {
                cb_OnGuangGaoFullScreenLoadFail_for_sdk();
            }
        });
    }

    public void OnFangChenMiCallback()
    {
        QueueOnMainThread(() =>
        {
            cb_OnFangChenMiCallback_for_sdk?.Invoke();
        });
    }

    /// <summary>
    /// Queued delegates run on whatever thread calls this.
    /// </summary>
    public void Update()
    {
        UpdateDoActions();
    }


    #region  队列事件
    List<Action> listNoDelayActions = new List<Action>();
    List<Action> currentActions = new List<Action>();
    private void QueueOnMainThread(Action action)
    {
        lock (listNoDelayActions)
        {
            listNoDelayActions.Add(action);
        }
    }
   
    private void UpdateDoActions()
    {
        if (listNoDelayActions.Count > 0)
        {
            lock (listNoDelayActions)
            {
                currentActions.Clear();
                currentActions.AddRange(listNoDelayActions);
                listNoDelayActions.Clear();
            }
            for (int i = 0; i < currentActions.Count; ++i)
            {
                currentActions[i]?.Invoke();
            } 
        }
    }
    #endregion

}

/// <summary>
/// Base for platform adapters. Every public call is a no-op default, and reward ads are reported as
/// loaded, so a subclass overrides only what it supports and reports results through the
/// XSdk.instance On* methods.
/// </summary>
public class XSdkPlatformBase : MonoBehaviour
{
    /// <summary>
    /// Seconds, in real time, before TimeOut invokes its callback.
    /// </summary>
    protected const float ad_wait_timeout_time = 3;

    /// <summary>
    /// Waits three real seconds, ignoring Time.timeScale, then calls timeoutCB if set. Nothing here
    /// cancels it, so the caller must stop the coroutine if the ad arrives first.
    /// </summary>
    protected IEnumerator TimeOut(Action timeoutCB)
    {
        yield return new WaitForSecondsRealtime(ad_wait_timeout_time);
        timeoutCB?.Invoke();
    }


    #region activity 生命周期

    public virtual void Init()
    {
        
    }
    #endregion


    public virtual void SetUserUniqueID()
    {
        
    }

    #region Reward广告api

    /// <summary>
    /// GuangGaoCached reports true for any platform that doesn't override this.
    /// </summary>
    public virtual bool IsRewardAdLoaded
    {
        get
        {
            return true;
        }
    }

    public virtual bool IsRewardAdLoaded_two
    {
        get
        {
            return true;
        }
    }

    public virtual void GuangGaoReward()
    {
        
    }

    public virtual void GuangGaoReward_two()
    {

    }

    #endregion



    #region Banner广告api

    public virtual void GuangGaoBannerShow()
    {

    }

    public virtual void GuangGaoBannerClose()
    {

    }
    #endregion


    #region fullScreen广告api

    public virtual void GuangGaoFullScreen()
    {

    }
    #endregion


   

    #region 计划启动






    #region Reward广告api
    /// <summary>
    /// Called every frame from MyUpdate, so an override runs its check once per frame.
    /// </summary>
    protected virtual void OnNeedShowGuangGaoReward()
    {

    }
    protected virtual void GuangGaoRewardOnTimeOut()
    {

    }

    protected virtual void OnNeedShowGuangGaoReward_two()
    {

    }

    protected virtual void GuangGaoRewardOnTimeOut_two()
    {

    }
    #endregion



    #region Banner广告api


    #endregion



    #region fullScreen广告api

    protected virtual void OnNeedShowGuangGaoFullScreen()
    {

    }
    protected virtual void GuangGaoFullScreenOnTimeOut()
    {

    }
    #endregion

    #endregion

    #region 用户协议，玩家资料单项,年龄适配



    public virtual void OpenUserProtocol()
    {

    }

    public virtual void OpenPrivacyProtocol()
    {

    }

    public virtual void OpenIdentifyProtocol()
    {

    }
    #endregion


    #region 个人信息示范窗口和设置关闭回调

    public virtual void SetPersonalPrivacySettingOnClose(Action onClose)
    {

    }

    public virtual void SetPersonalPrivacySettingOnShow(Action onShow)
    {

    }

    public virtual void OpenPersonalPrivacySettingsWindow()
    {

    }

    public virtual string FetchAgeLimitTips()
    {
        return string.Empty;
    }
    #endregion


    #region 获取玩家的设备ID

    public virtual string GetDeviceID()
    {
        return string.Empty;
    }

    #endregion


    #region 日志api

    public virtual void Log(string a_name, Dictionary<string, object> a_param_s)
    {
        
    }

    /// <summary>
    /// Identity by default, so XSdk.Log passes event names through unchanged.
    /// </summary>
    public virtual string GetLogEventStr(string type)
    {
        return type;
    }

    #endregion


    #region 广告位ID取值
    public virtual string GetADRitId(string type)
    {
        return "";
    }
    #endregion



    #region 废弃代码
    public virtual void NormalLogin()
    {
       
    }

    public virtual void SwitchAccount()
    {
        
    }

    public virtual void VisitorBindAccount()
    {
  
    }

    public virtual bool IsVisitor()
    {
        return false;
    }

    public virtual void QueryAccountInfo()
    {
       
    }


    public virtual void UpdateNickname()
    {
      
    }

    public virtual void CloseAccount()
    {
      
    }

    public virtual void Unbind()
    {
        
    }
    #endregion


    #region 绑定兑换码
    /// <summary>
    /// The default never calls succCB or failCB. XSdk's own failure fallback applies only when no
    /// platform is registered.
    /// </summary>
    public virtual void Redeem(string redeemCode, Action<string> succCB, Action<int, string> failCB)
    {
        
    }
    #endregion

    #region 使用兑换码
    public virtual void ConfirmCode(string redeemCode, Action<string> succCB, Action<int, string> failCB)
    {
        
    }
    #endregion

    #region 打开用户反馈意见（目前只有IOS）
    public virtual void OpenUserFeedback()
    {
        
    }
    #endregion

    #region 申请设备IDFA（目前只有IOS）

    //向用户申请IDFA的权限（只有当用户确定游戏时才申请权限比较好）
    public virtual void IOS_RequireIDFA(Action<bool, string> requireCallback)
    {

    }
    #endregion

    #region 请求IOS应用内评价，（目前只有IOS就算做的不是很好【不能获取结果】，这两天因为在审核要也没有时间进一步弄完善）
    //该方法有频率限制
    public virtual void IOS_InAppRating()
    {

    }
    #endregion





    //测试代码
    protected virtual void MyUpdate()
    {
        // All three hooks run every frame, in this order, from Update through MyUpdate.
        OnNeedShowGuangGaoReward();
        OnNeedShowGuangGaoReward_two();
        OnNeedShowGuangGaoFullScreen();
    }


    /// <summary>
    /// Unity does not call this Update on a subclass that declares its own, and the hooks then stop
    /// unless that Update calls MyUpdate.
    /// </summary>
    void Update()
    {
        MyUpdate();
    }
}
