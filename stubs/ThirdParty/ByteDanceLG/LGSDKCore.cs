// Stand-in for the ByteDance LG SDK core (no Unity here): logs each call, inits fine, gives A/B defaults.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    public static class Log
    {
        public static void D(string msg) { Debug.Log(msg); }

        public static void E(string msg) { Debug.LogError(msg); }
    }

    public static class Json
    {
        public static string Serialize(object obj) { return System.Text.Json.JsonSerializer.Serialize(obj); }
    }

    public class Singeton<T> where T : new()
    {
        static T instance;

        public static T Instance => instance == null ? (instance = new T()) : instance;
    }

    // The SDK answers on the main thread on the next frame; a hidden "[LGSDK]" object runs the answers.
    internal sealed class LGDispatcher : MonoBehaviour
    {
        static LGDispatcher runner;
        readonly List<Action> pending = new List<Action>();

        internal static void Later(Action action)
        {
            if (runner == null)
            {
                var go = new GameObject("[LGSDK]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<LGDispatcher>();
            }
            runner.pending.Add(action);
        }

        internal static void Ask(string what) { Debug.Log("[LGSDK] " + what); }

        void Update()
        {
            foreach (var a in pending.ToArray())
            {
                pending.Remove(a);
                a();
            }
        }
    }

    public class LGInitSuccessInfo
    {
        public string DeviceID = "0";
        public string InstallID = "0";
        public string SsID = "";
        public string UserUniqueID = "";
    }

    public class LGAppLogService
    {
        Action<bool, string> abListener;

        public void Android_registerAbConfigGetListener(Action<bool, string> listener)
        {
            LGDispatcher.Ask("register A/B config listener");
            abListener = listener;
        }

        /// <summary>
        /// The listener is dropped and never called in this stub, so no OAID arrives, unlike in the
        /// SDK.
        /// </summary>
        public void Android_RegisterOaIdListener(Action<string> listener) { LGDispatcher.Ask("register OAID listener"); }

        /// <summary>
        /// Always returns defaultValue here, whereas the SDK returns the value fetched for key when
        /// it has one.
        /// </summary>
        public string GetAbConfig(string key, string defaultValue)
        {
            LGDispatcher.Ask("A/B config " + key + " -> default " + defaultValue);
            return defaultValue;
        }

        public void OnEventV3(string eventName, string paramsJson) { LGDispatcher.Ask("event " + eventName + " " + paramsJson); }

        // After init the (empty) A/B configuration arrives, unchanged.
        internal void ConfigFetched() { abListener?.Invoke(false, "{}"); }
    }

    public static class LGSDKCore
    {
        public static LGAppLogService AppLogService { get; } = new LGAppLogService();

        /// <summary>
        /// Init never fails in this stub: onFail is never called, and onSuccess gets fixed ids on
        /// the next frame.
        /// </summary>
        public static void Init(Action<LGInitSuccessInfo> onSuccess, Action<int, string> onFail)
        {
            LGDispatcher.Ask("init");
            LGDispatcher.Later(() =>
            {
                onSuccess?.Invoke(new LGInitSuccessInfo());
                AppLogService.ConfigFetched();
            });
        }
    }

    public static class LGAbsRealName
    {
        public static Action<int, string> GlobalRealNameFailCallback;
        public static Action<bool, string> GlobalRealNameSuccessCallback;
        public static Action AntiAddictionCallback;
    }

    public class LGDeviceInfoService
    {
        public void QueryDevicePrivacyInfo(Action<Dictionary<string, object>> onSuccess, Action<int, string> onFail)
        {
            LGDispatcher.Ask("device privacy info");
            LGDispatcher.Later(() => onSuccess?.Invoke(new Dictionary<string, object> { { "resolution", Screen.width + "x" + Screen.height } }));
        }
    }

    public class LGDevKitBaseService
    {
        /// <summary>
        /// These only log; no page opens, unlike in the SDK.
        /// </summary>
        public void OpenUserProtocol() { LGDispatcher.Ask("open user protocol"); }

        public void OpenPrivacyProtocol() { LGDispatcher.Ask("open privacy protocol"); }

        public void OpenIdentifyProtocol() { LGDispatcher.Ask("open identify protocol"); }

        public string FetchAgeLimitTips()
        {
            LGDispatcher.Ask("age limit tips");
            return "";
        }
    }

    public static class LGSDKDevKit
    {
        public static LGDevKitBaseService DevKitBaseService { get; } = new LGDevKitBaseService();
    }
}

namespace ByteDance.Union.Announcement
{
    public class LGAnnouncementService
    {
        public void QueryCount() { LGDispatcher.Ask("announcement count"); }
    }
}

namespace ByteDance.Union.PersonalPrivacySetting
{
    // There is no window to show, so it never opens or closes.
    public class LGPersonalPrivacySettingService
    {
        public event Action OnClose;
        public event Action OnShow;

        public void OpenPersonalPrivacySettingsWindow() { LGDispatcher.Ask("open personal privacy settings window"); }
    }
}
