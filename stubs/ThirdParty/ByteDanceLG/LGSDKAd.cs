// Stand-in for the ByteDance LG SDK's mediation ads (no Unity here): every load is logged and fails with no fill.
using System;

namespace ByteDance.Union
{
    public class LGBaseAdRequestParams
    {
        public class ExpectedImageSize
        {
            public int width, height;

            public ExpectedImageSize(int width, int height) { this.width = width; this.height = height; }
        }

        public string android_AdId;
        public string ios_AdId;
        public int videoPlayOrientation;
    }

    public class LGRewardVideoAdRequestParams : LGBaseAdRequestParams
    {
        public string userID;
        public string rewardName;
        public int rewardAmount;
        public string mediaExtra;
    }

    public class LGBannerAdRequestParams : LGBaseAdRequestParams
    {
        public ExpectedImageSize expectedImageSize;
        public bool allowShowCloseBtn;
    }

    public abstract class LGAbsAd
    {
        internal const int NoFillCode = 20001;
        internal const string NoFillMessage = "no ad fill";
        internal bool disposed;

        // The network answers that there is no ad; a disposed ad hears nothing.
        internal void NoFill(string what, string adId, Action<int, string> onLoadError)
        {
            LGDispatcher.Ask("load " + what + " ad " + adId);
            LGDispatcher.Later(() => { if (!disposed) onLoadError?.Invoke(NoFillCode, NoFillMessage); });
        }
    }

    public class LGAbsRewardVideoAd : LGAbsAd
    {
        public Action<int, string> OnLoadError;
        public Action OnRewardAdLoaded;
        public Action OnRewardAdCached;
        public Action OnAdShow_Interaction;
        public Action OnAdClose_Interaction;
        public Action OnVideoError_Interaction;
        public Action OnAdClick_Interaction;
        public Action<bool, float, string> OnRewardAdVerify_Interaction;
        public Action Android_OnVideoComplete_Interaction;
        public Action Android_OnSkippedVideo_Interaction;

        /// <summary>
        /// Nothing is fetched in this stub: whatever the ids, OnLoadError fires on the next frame
        /// with the no-fill code, and the loaded, cached and show callbacks are never raised.
        /// </summary>
        public void LoadRewardAd(LGRewardVideoAdRequestParams requestParams) { NoFill("reward video", requestParams.android_AdId, OnLoadError); }

        public void ShowRewardAd() { LGDispatcher.Ask("show reward video ad (none loaded)"); }

        public void Dispose() { disposed = true; }
    }

    public class LGAbsBannerAd : LGAbsAd
    {
        public Action<int, string> OnLoadError;
        public Action OnBannerAdLoaded;
        public Action OnAdShow_Interaction;
        public Action OnAdClicked_Interaction;
        public Action OnAdOpened_Interaction;

        public void LoadBannerAd(LGBannerAdRequestParams requestParams) { NoFill("banner", requestParams.android_AdId, OnLoadError); }

        public void ShowBannerAd(int x, int y) { LGDispatcher.Ask("show banner ad (none loaded)"); }

        /// <summary>
        /// Removing a banner here only marks it disposed, so a pending load error is dropped.
        /// </summary>
        public void RemoveBannerAd() { disposed = true; }
    }

    public class LGMediationAdService
    {
        public LGAbsRewardVideoAd CreateRewardVideoAd() { return new LGAbsRewardVideoAd(); }

        public LGAbsBannerAd CreateBannerAd() { return new LGAbsBannerAd(); }
    }

    public static class LGSDKAd
    {
        public static LGMediationAdService MediationAdService { get; } = new LGMediationAdService();
    }
}
