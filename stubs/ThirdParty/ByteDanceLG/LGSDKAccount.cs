// Stand-in for the ByteDance LG SDK's accounts, redeem codes and feedback (no Unity here): logged, and every request fails.
using System;
using System.Collections.Generic;

namespace ByteDance.Union
{
    public enum LGLoginType { Visitor, Douyin }

    public enum LGLoginInvokeMode { NormalLogin, VisitorBind, SwitchAccount }

    public class LGUser
    {
        public string Token;
        public string OpenID;
        public LGLoginType LoginType;
        public string NickName;
        public string Avatar;
        public bool IsLogin;
        public string Mobile;
        public bool IsRealNameVerified;
        public bool IsAdult;
    }

    // Nobody can log in here: each request is answered with a failure.
    public abstract class LGAbsAccount
    {
        const int NotLoggedIn = -1;
        const string NoAccount = "no account service";

        public static Action<LGUser, LGLoginInvokeMode> GlobalLoginSuccessCallback;
        public static Action<int, string, LGLoginInvokeMode> GlobalLoginFailCallback;
        public static Action GlobalLoginBoxPopCallback;

        public void NormalLogin() { LoginFails(LGLoginInvokeMode.NormalLogin); }

        public void SwitchAccount() { LoginFails(LGLoginInvokeMode.SwitchAccount); }

        public void VisitorBindAccount() { LoginFails(LGLoginInvokeMode.VisitorBind); }

        /// <summary>
        /// Always false in this stub, whereas the SDK reports whether the logged-in user is a
        /// visitor.
        /// </summary>
        public bool IsVisitor()
        {
            LGDispatcher.Ask("is visitor");
            return false;
        }

        public void QueryAccountInfo(Action<Dictionary<string, object>> onSuccess, Action<int, string> onFail) { Fails("query account info", onFail); }

        public void UpdateNickname(Action<string> onSuccess, Action<int, string> onFail) { Fails("update nickname", onFail); }

        public void CloseAccount(Action<string> onSuccess, Action<int, string> onFail) { Fails("close account", onFail); }

        public void UnBindDouyinAccount(Action<LGUser> onSuccess, Action<int, string> onFail) { Fails("unbind Douyin account", onFail); }

        /// <summary>
        /// No login flow is shown in this stub: each login call only reaches
        /// GlobalLoginFailCallback on the next frame, and the success callback is never raised.
        /// </summary>
        static void LoginFails(LGLoginInvokeMode mode)
        {
            LGDispatcher.Ask("login " + mode);
            LGDispatcher.Later(() => GlobalLoginFailCallback?.Invoke(NotLoggedIn, NoAccount, mode));
        }

        /// <summary>
        /// Account queries and updates here only ever call onFail; onSuccess is ignored.
        /// </summary>
        static void Fails(string what, Action<int, string> onFail)
        {
            LGDispatcher.Ask(what);
            LGDispatcher.Later(() => onFail?.Invoke(NotLoggedIn, NoAccount));
        }
    }

    public class LGAndroidAccount : LGAbsAccount { }

    public static class LGAbsRedemtion
    {
        public static Action<string> OnInquireSuccess;
        public static Action<int, string> OnInquireFail;
        public static Action<string> OnConfirmRedeemSuccess;
        public static Action<int, string> OnConfirmRedeemFail;
    }

    public static class LGAbsFeedback
    {
        public static Action OnOpenSuccess;
        public static Action<int, string> OnOpenFail;
        public static Action<bool> OnClose;
    }

    // No code is ever accepted.
    public class LGRedemptionService
    {
        const int InvalidCode = -1;

        public void InquireRedeemCode(string code) { Reject("inquire redeem code " + code, () => LGAbsRedemtion.OnInquireFail); }

        public void ConfirmRedeemCode(string code) { Reject("confirm redeem code " + code, () => LGAbsRedemtion.OnConfirmRedeemFail); }

        static void Reject(string what, Func<Action<int, string>> fail)
        {
            LGDispatcher.Ask(what);
            LGDispatcher.Later(() => fail()?.Invoke(InvalidCode, "invalid redeem code"));
        }
    }

    // There is no feedback window to open.
    public class LGFeedbackService
    {
        public void OpenUserFeedback()
        {
            LGDispatcher.Ask("open user feedback");
            LGDispatcher.Later(() => LGAbsFeedback.OnOpenFail?.Invoke(-1, "no feedback window"));
        }
    }

    public static class LGSDKAccount
    {
        public static LGRedemptionService RedemptionService { get; } = new LGRedemptionService();
        public static LGFeedbackService FeedbackService { get; } = new LGFeedbackService();
    }
}
