using System;
using System.Collections.Generic;
using ByteDance.Union;
using ByteDance.Union.Announcement;
using ByteDance.Union.PersonalPrivacySetting;
using LitJson;
using UnityEngine;
using Newtonsoft.Json;
using MoreMountains.NiceVibrations;

// 字节跳动SDK
public class XSdkPlatformZiJie : XSdkPlatformBase
{
	public class LoginUserArgs : EventArgs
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

		public LoginUserArgs(LGUser user)
		{
			Token = user.Token;
			OpenID = user.OpenID;
			LoginType = user.LoginType;
			NickName = user.NickName;
			Avatar = user.Avatar;
			IsLogin = user.IsLogin;
			Mobile = user.Mobile;
			IsRealNameVerified = user.IsRealNameVerified;
			IsAdult = user.IsAdult;
		}

		public override string ToString()
		{
			return "Token = " + Token + ", " +
			       "OpenID = " + OpenID + "," +
			       $" LoginType = {LoginType}," +
			       " NickName = " + NickName + ", " +
			       "Avatar = " + Avatar + "," +
			       $"IsLogin = {IsLogin}, " +
			       "Mobile = " + Mobile + ", " +
			       $"IsRealNameVerified = {IsRealNameVerified}, " +
			       $"IsAdult = {IsAdult}";
		}
	}
	
	private bool waitInitSucc;
	private bool abtestConfig_getted;

	// Unity Event Fun______________________________________
	protected override void MyUpdate()
	{
		base.MyUpdate();
		if (waitInitSucc)
		{
			if (XSdkHelper.Force_AB || abtestConfig_getted)
			{
				sdkInitFinish();
			}

		}
	}

	// 初始化动作___________________________________________
	public override void Init()
	{
		ByteDance.Union.Log.D("CurrentSdkVersion : 2.7.4.2");
		LGAbsRealName.GlobalRealNameFailCallback = ((error, errMsg) =>
		{
			Debug.Log("RealNameVerified OnFail:" + error + ",errMsg:" + errMsg);
		});


		LGAbsRealName.GlobalRealNameSuccessCallback = ((isAdult, lGRealNameRewardInfo) =>
		{
			Debug.Log("RealNameVerified onSuc isAdult:" + isAdult);
			XSdk.instance.IsRealNameSuccess = true;
		});


		LGAbsRealName.AntiAddictionCallback = (() =>
		{
			Debug.Log("防沉迷弹窗已自动弹出，游戏可关闭应用");
			XSdk.instance.OnFangChenMiCallback();
		});


		LGSDKCore.AppLogService.Android_registerAbConfigGetListener(OnAbConfigValueChanged);
		LGSDKCore.AppLogService.Android_RegisterOaIdListener(OnOaIdCallback);
		InitAccountSys();
		LGSDKCore.Init(InitSuccess, InitFailed);
	}


	protected void InitSuccess(LGInitSuccessInfo lgInitSuccessInfo)
	{
		string mes = "deviceID = " + lgInitSuccessInfo.DeviceID + "--installID =  " + lgInitSuccessInfo.InstallID + "--ssID = " + lgInitSuccessInfo.SsID + "--userUniqueID=" + lgInitSuccessInfo.UserUniqueID;
		ByteDance.Union.Log.D(mes);
		Debug.Log(mes);
		
		XSdkHelper.DeviceID = DeviceID = lgInitSuccessInfo.DeviceID;
		InstallID = lgInitSuccessInfo.InstallID;
		SsID = lgInitSuccessInfo.SsID;
		UserUniqueID = lgInitSuccessInfo.UserUniqueID;
		Singeton<LGAnnouncementService>.Instance.QueryCount();
		   
		
		waitInitSucc = true;
	}
	
	protected void InitFailed(int errorCode, string errorMessage)
	{
		ByteDance.Union.Log.D($"Init Fail errCode = {errorCode}, errMessage = {errorMessage}");
		Debug.Log($"sdk初始失败后重试初始化");
		XLater.Do(() => {
			LGSDKCore.Init(InitSuccess, InitFailed);
		}, 1);
	}

	public void OnAbTestFinish(bool abTestEnabled, Dictionary<string,object> allConfig)
	{
		if (abtestConfig_getted)
		{
			return;
		}
		var allConfigJson = Json.Serialize(allConfig);
		Debug.Log("allConfigJson --- " + allConfigJson);
		Debug.Log(string.Format("iOSAbTestFinishCallBack--- abTestEnable : {0} \n allConfig : {1}" , abTestEnabled, allConfig));
		string abConfig    = LGSDKCore.AppLogService.GetAbConfig("zhijianABciliu", "use_config");
		Debug.Log("AbConfig:" + abConfig);
		if (!XSdkHelper.Force_AB)
		{
			Debug.Log("use sdk abconfig");
			XSdkHelper.SDK_Set_ABtest_config = abConfig;
		}
		abtestConfig_getted = true;
	}
	public void OnAbConfigValueChanged(bool changed, string abConfig)
	{
		if (abtestConfig_getted)
		{
			return;
		}
		Debug.Log("abConfig --- " + abConfig);
		Debug.Log(string.Format("AndroidAbTestFinishCallBack--- changed : {0} \n abConfig : {1}" , changed, abConfig));
		string a_abConfig = LGSDKCore.AppLogService.GetAbConfig("zhijianABciliu", "use_config");
		Debug.Log("AbConfig:" + a_abConfig);
		if (!XSdkHelper.Force_AB)
		{
			Debug.Log("use sdk abconfig");
			XSdkHelper.SDK_Set_ABtest_config = a_abConfig;
		}
		abtestConfig_getted = true;
	}
	public void OnOaIdCallback(string oaId)
	{
		Debug.Log("OaId --- " + oaId);
		XSdkHelper.OaId = oaId;
	}
	public void OnDeeplinkInnerCallback(string message)
	{
		Debug.Log("收到H5消息"+message);
	}
	public void sdkInitFinish()
	{
		waitInitSucc = false;
		ByteDance.Union.Log.D("sdk 初始化 回调成功");
		XSdk.instance.OnInit(InitFinishDoPlus);
	}

	private void InitFinishDoPlus()
	{
		NormalLogin();
		LoadRewardAdV();
		XSdkHelper.Log_init(0, "sdk初始化完成", 0, "", XMainGame.instance.GetNetworkType());
	}
    // 激励广告 ___________________________________________________________________________
    private AdLoadState loadStateRewardAd = AdLoadState.unload;
    private AdShowState showStateRewardAd = AdShowState.unShow;
    
    // 广告是否准备就绪
    public override bool IsRewardAdLoaded
    {
        get
        {
            return loadStateRewardAd == AdLoadState.loaded;
        }
    }
    
    //看广告获取奖励
	public override void GuangGaoReward()
	{
		if (showStateRewardAd == AdShowState.unShow)
		{
			showStateRewardAd = AdShowState.needShow;
			IsOnRewardVerify = false;
			AdRewardTimeout = StartCoroutine(TimeOut(GuangGaoRewardOnTimeOut));
		}
	}

	protected override void GuangGaoRewardOnTimeOut()
	{
		showStateRewardAd = AdShowState.unShow;
		AdRewardTimeout = null;
		XSdk.instance.OnGuangGaoLoadFail();
	}

	protected override void OnNeedShowGuangGaoReward()
	{
        if (showStateRewardAd == AdShowState.needShow && 
            loadStateRewardAd == AdLoadState.loaded)
        {
			if (AdRewardTimeout != null)
			{
				StopCoroutine(AdRewardTimeout);
				AdRewardTimeout = null;
			}
			ShowRewardAd();
		}

	}

	private void ShowRewardAd()
	{
		showStateRewardAd = AdShowState.onShow;
		_lgAbsRewardVideoAd.ShowRewardAd();
	}
	
	private void OnCloseRewardAd()
	{
		showStateRewardAd = AdShowState.unShow;
		loadStateRewardAd = AdLoadState.unload;
		ReleaseAdObject();
		LoadRewardAdV();
		if (IsOnRewardVerify)
		{
			ByteDance.Union.Log.D("OnShowRewardAd succ");
			XSdk.instance.OnGuangGao();
		}
		else
		{
			ByteDance.Union.Log.D("OnShowRewardAd fail");
			XSdk.instance.OnGuangGaoFail();
		}
	}
	
	// 加载激励广告和视频
	public void LoadRewardAdV()
	{
		LoadRewardVideoAd(1, "102364598", "102364598",false);
    }

	/// <summary>
	/// param1:竖屏加载激励广告orientation = 1,横屏2
	/// param2:广告Adid 
	/// param3：是否加载模版渲染
	/// </summary>
	/// <param name="orientation"></param>
	/// <param name="androidAdID"></param>
	/// <param name="iosAdId"></param>
	/// <param name="isExpressAd"></param>
	private void LoadRewardVideoAd(int orientation, string androidAdID, string iosAdId,bool isExpressAd = false)
	{
		if (loadStateRewardAd == AdLoadState.loading)
		{
			ByteDance.Union.Log.D("广告正在加载中...");
			return;
		}
		if (loadStateRewardAd == AdLoadState.loaded)
		{
			ByteDance.Union.Log.E("广告已经加载");
			return;
		}
		_lgAbsRewardVideoAd = LGSDKAd.MediationAdService.CreateRewardVideoAd();
		_lgAbsRewardVideoAd.OnLoadError = ((code, message) =>
		{
			string mes = "OnRewardVideoAdError-- code : " + code + "--message : " + message;
			PrintD(TAG, mes);
			// 监控
			XSdkHelper.Log_send(code.ToString());
			
			loadStateRewardAd = AdLoadState.unload;
			ReleaseAdObject();
			LoadRewardAdV();
		});

		_lgAbsRewardVideoAd.OnRewardAdLoaded = (() =>
		{
			PrintD(TAG, "OnRewardVideoAdLoad");
			RegisterRewardVideoAdInteractionListener();
		});

		_lgAbsRewardVideoAd.OnRewardAdCached = (() =>
		{
			PrintD(TAG, "OnRewardVideoAdCached");
			// 监控
			XSdkHelper.Log_send("2000");
			
			loadStateRewardAd = AdLoadState.loaded;
		});

		//创建广告数据请求类
		XSdkHelper.Log_request();
		LGRewardVideoAdRequestParams requestParams = new LGRewardVideoAdRequestParams();
		requestParams.android_AdId = androidAdID;
		requestParams.ios_AdId = iosAdId;
		requestParams.videoPlayOrientation = orientation;
		requestParams.userID = GetDeviceID();
		requestParams.rewardName = "金币";
		requestParams.rewardAmount = 5;
		requestParams.mediaExtra = "media_extra";
		
		
		_lgAbsRewardVideoAd.LoadRewardAd(requestParams);
		loadStateRewardAd = AdLoadState.loading;
	}
	
	/// <summary>
	/// 监听对素材的主显示和其他能力接口回调
	/// </summary>
	private void RegisterRewardVideoAdInteractionListener()
	{
		if (_lgAbsRewardVideoAd == null)
		{
			string mee = "RegisterRewardVideoAdInteractionListener Error : _lgAbsRewardVideoAd is null";
			PrintD(TAG, mee);
			return;
		}

		//监听对素材的主显示和其他能力接口回调
		_lgAbsRewardVideoAd.OnAdShow_Interaction = (OnRewardedAdShow);
		_lgAbsRewardVideoAd.OnAdClose_Interaction = (OnRewardedAdClosed);
		_lgAbsRewardVideoAd.OnVideoError_Interaction = (OnVideoError);
		_lgAbsRewardVideoAd.OnRewardAdVerify_Interaction = (OnRewardVerify);
		_lgAbsRewardVideoAd.OnAdClick_Interaction = (OnRewardClick);
		//视频素材播放相关回调
        //android
#if UNITY_ANDROID
		_lgAbsRewardVideoAd.Android_OnVideoComplete_Interaction = Android_OnVideoComplete;
		_lgAbsRewardVideoAd.Android_OnSkippedVideo_Interaction = Android_OnSkippedVideo;
#endif
	}

    private void OnRewardedAdShow()
    {
        PrintD(TAG, "onRewardedAdShow");
    }

    private void OnRewardClick()
    {
        PrintD(TAG, "onRewardClick");
    }

	private void OnRewardedAdClosed() {
		PrintD(TAG, "onRewardedAdClosed");
		OnCloseRewardAd();
	}

	private void OnVideoError()
	{
		PrintD(TAG, "onVideoError");
		GuangGaoRewardOnTimeOut();
	}

	private void OnRewardVerify(bool rewardVerify, float rewardAmount, string rewardName)
	{
		string mes = "OnRewardVerify : rewardVerify = " + rewardVerify + "--rewardAmount = " + rewardAmount +
		                 "--rewardName = " + rewardName;
		PrintD(TAG, mes);
		IsOnRewardVerify = true;
	}

	private void Android_OnVideoComplete()
	{
		PrintD(TAG, "onVideoComplete");
	}

	private void Android_OnSkippedVideo()
	{
		PrintD(TAG, "onSkippedVideo");
	}

	public void ReleaseAdObject()
	{
		if (_lgAbsRewardVideoAd != null)
		{
			_lgAbsRewardVideoAd.Dispose();
			_lgAbsRewardVideoAd = null;
		}

	}
	
	#region 激励视频
		private const string TAG = "-RewardVideoAd-";
		private LGAbsRewardVideoAd _lgAbsRewardVideoAd = null;
		private Coroutine AdRewardTimeout = null;
		public  bool IsOnRewardVerify = false;
	#endregion
	#region 留存激励视频
		// ___________________________________________________________________________
		private AdLoadState loadStateRewardAd_two = AdLoadState.unload;
		private AdShowState showStateRewardAd_two = AdShowState.unShow;

	    public override bool IsRewardAdLoaded_two
	    {
	        get
	        {
	            return loadStateRewardAd_two == AdLoadState.loaded;
	        }
	    }
	    
	    //看留存广告获取奖励
		public override void GuangGaoReward_two()
		{
			if (showStateRewardAd_two == AdShowState.unShow)
			{
				showStateRewardAd_two = AdShowState.needShow;
				IsOnRewardVerify_two = false;
				AdRewardTimeout_two = StartCoroutine(TimeOut(GuangGaoRewardOnTimeOut_two));
			}
		}
	
		protected override void GuangGaoRewardOnTimeOut_two()
		{
			showStateRewardAd_two = AdShowState.unShow;
			AdRewardTimeout_two = null;
			XSdk.instance.OnGuangGaoLoadFail_two();
		}
	
		protected override void OnNeedShowGuangGaoReward_two()
		{
	        if (showStateRewardAd_two == AdShowState.needShow && 
	            loadStateRewardAd_two == AdLoadState.loaded)
	        {
				if (AdRewardTimeout_two != null)
				{
					StopCoroutine(AdRewardTimeout_two);
					AdRewardTimeout_two = null;
				}
				ShowRewardAd_two();
			}
	
		}
	
		private void ShowRewardAd_two()
		{
			showStateRewardAd_two = AdShowState.onShow;
			_lgAbsRewardVideoAd_two.ShowRewardAd();
		}
		
		private void OnCloseRewardAd_two()
		{
			showStateRewardAd_two = AdShowState.unShow;
			loadStateRewardAd_two = AdLoadState.unload;
			ReleaseAdObject_two();
			LoadRewardAdV_two();
			if (IsOnRewardVerify_two)
			{
				ByteDance.Union.Log.D("OnShowRewardAd_two succ");
				XSdk.instance.OnGuangGao_two();
			}
			else
			{
				ByteDance.Union.Log.D("OnShowRewardAd_two fail");
				XSdk.instance.OnGuangGaoFail_two();
			}
		}
		
		// 加载激励广告和视频
		public void LoadRewardAdV_two()
		{
			LoadRewardVideoAd_two(1, "102248804", "102250791",false);
		}
		
		/// <summary>
		///
		/// </summary>
		/// <param name="orientation">横竖屏</param>
		/// <param name="androidAdID"> 安卓广告ID</param>
		/// <param name="iosAdId">ios广告ID</param>
		/// <param name="isExpressAd">是否加载模版渲染 </param>
		private void LoadRewardVideoAd_two(int orientation, string androidAdID, string iosAdId,bool isExpressAd = false)
		{
			if (loadStateRewardAd_two == AdLoadState.loading)
			{
				ByteDance.Union.Log.D("广告正在加载中...");
				return;
			}
			if (loadStateRewardAd_two == AdLoadState.loaded)
			{
				ByteDance.Union.Log.E("广告已经加载");
				return;
			}
			_lgAbsRewardVideoAd_two = LGSDKAd.MediationAdService.CreateRewardVideoAd();
			_lgAbsRewardVideoAd_two.OnLoadError = ((code, message) =>
			{
				string mes = "OnRewardVideoAdError_two-- code : " + code + "--message : " + message;
				PrintD(TAG, mes);
				// 监控
				XSdkHelper.Log_send(code.ToString());
				
				loadStateRewardAd_two = AdLoadState.unload;
				ReleaseAdObject_two();
				LoadRewardAdV_two();
			});
			// 聚合加载广告 mediation
			_lgAbsRewardVideoAd_two.OnRewardAdLoaded = (() =>
			{
				PrintD(TAG, "OnRewardVideoAdLoad_two");
				RegisterRewardVideoAdInteractionListener_two();
			});
	
			_lgAbsRewardVideoAd_two.OnRewardAdCached = (() =>
			{
				PrintD(TAG, "OnRewardVideoAdCached_two");
				// 监控
				XSdkHelper.Log_send("2000");
				
				loadStateRewardAd_two = AdLoadState.loaded;
			});
	
			//创建广告数据请求类
			XSdkHelper.Log_request();
			LGRewardVideoAdRequestParams requestParams = new LGRewardVideoAdRequestParams();
			requestParams.android_AdId = androidAdID;
			requestParams.ios_AdId = iosAdId;
			requestParams.videoPlayOrientation = orientation;
			requestParams.userID = GetDeviceID();
			requestParams.rewardName = "金币";
			requestParams.rewardAmount = 5;
			requestParams.mediaExtra = "media_extra";
			
			
			_lgAbsRewardVideoAd_two.LoadRewardAd(requestParams);
			loadStateRewardAd_two = AdLoadState.loading;
		}
		
		/// <summary>
		/// 监听对素材的主显示和其他能力接口回调
		/// </summary>
		private void RegisterRewardVideoAdInteractionListener_two()
		{
			if (_lgAbsRewardVideoAd_two == null)
			{
				string mee = "RegisterRewardVideoAdInteractionListener Error : _lgAbsRewardVideoAd_two is null";
				PrintD(TAG, mee);
				return;
			}
	
			//监听对素材的主显示和其他能力接口回调
			_lgAbsRewardVideoAd_two.OnAdShow_Interaction = (OnRewardedAdShow_two);
			_lgAbsRewardVideoAd_two.OnAdClose_Interaction = (OnRewardedAdClosed_two);
			_lgAbsRewardVideoAd_two.OnVideoError_Interaction = (OnVideoError_two);
			_lgAbsRewardVideoAd_two.OnRewardAdVerify_Interaction = (OnRewardVerify_two);
			_lgAbsRewardVideoAd_two.OnAdClick_Interaction = (OnRewardClick_two);
			//视频素材播放相关回调
	        //android
	#if UNITY_ANDROID
			_lgAbsRewardVideoAd_two.Android_OnVideoComplete_Interaction = Android_OnVideoComplete_two;
			_lgAbsRewardVideoAd_two.Android_OnSkippedVideo_Interaction = Android_OnSkippedVideo_two;
    #endif
		} 
	
	    private void OnRewardedAdShow_two()
	    {
	        PrintD(TAG, "onRewardedAdShow_two");
	    }
	
	    private void OnRewardClick_two()
	    {
	        PrintD(TAG, "onRewardClick_two");
	    }
	
		private void OnRewardedAdClosed_two() {
			PrintD(TAG, "onRewardedAdClosed_two");
			OnCloseRewardAd_two();
		}
	
		private void OnVideoError_two()
		{
			PrintD(TAG, "onVideoError_two");
			GuangGaoRewardOnTimeOut_two();
		}
	
		private void OnRewardVerify_two(bool rewardVerify, float rewardAmount, string rewardName)
		{
			string mes = "OnRewardVerify_two : rewardVerify = " + rewardVerify + "--rewardAmount = " + rewardAmount +
			                 "--rewardName = " + rewardName;
			PrintD(TAG, mes);
			IsOnRewardVerify_two = true;
		}
	
		private void Android_OnVideoComplete_two()
		{
			PrintD(TAG, "onVideoComplete_two");
		}
	
		private void Android_OnSkippedVideo_two()
		{
			PrintD(TAG, "onSkippedVideo_two");
		}
	
		public void ReleaseAdObject_two()
		{
			if (_lgAbsRewardVideoAd_two != null)
			{
				_lgAbsRewardVideoAd_two.Dispose();
				_lgAbsRewardVideoAd_two = null;
			}
	
		}
		#region 留存激励视频
			private const string TAG_two = "-RewardVideoAd_Two-";
			private LGAbsRewardVideoAd _lgAbsRewardVideoAd_two = null;
			private Coroutine AdRewardTimeout_two = null;
			public  bool IsOnRewardVerify_two = false;
		#endregion
	#endregion

    // Banner_广告 ___________________________________________________________________________
    //仅支持单例模式，banner中包含其它区域，单独放一个区域，不做滚动如果平台无法支持banner动态创建销毁，需要提前创建banner和ad组件
    public override void GuangGaoBannerShow()
    {
        needShowBannerAd = true;
        if (_mediationBannerAd != null)
        {
            ShowBannerAd();
            return;
        }
        if (isLoadingBannerAd)
        {
            return;
        }
        LoadBannerAd();
    }

    public override void GuangGaoBannerClose()
    {
        //关闭广告
        ReleaseBannerAdObject();
        needShowBannerAd = false;
    }

    public void LoadBannerAd()
    {
        //V519后横竖屏可通用。无需再做横竖屏判断。详见：横幅广告接入指南-安卓 
        GetDevicePrivacyInfo((phoneWidth, phoneHeight) => {
            float a_phoneRatio = (float)phoneWidth / Screen.width;
            int width = (int)(phoneWidth * a_phoneRatio);
            int height = (int)(phoneWidth * 50f / 320f * a_phoneRatio);
            Debug.Log("缩放前 加载横幅  width " + width + "  加载横幅 height" + height);

            LoadMediationBannerVideoAd(2, "948057124", "948299121", width, height, 30, false, false);
		});
    }


    private void LoadMediationBannerVideoAd(int orientation, string androidAdId, string iosAdId, int width, int height, int refreshTime, 
        bool allowShowCloseBtn,bool isExpressAd = false)
    {
        if (isLoadingBannerAd)
        {
            return;
        }
        if (_mediationBannerAd != null)
        {
            PrintD(TAG_banner, "广告已经加载");
            return;
        }
        var bannerAd = _mediationBannerAd = LGSDKAd.MediationAdService.CreateBannerAd();
        _mediationBannerAd.OnLoadError = ((code, message) =>
        {
            // 已释放的广告迟到的回调不属于当前横幅
            if (bannerAd != _mediationBannerAd)
            {
                return;
            }
            isLoadingBannerAd = false;
            string      mes  = "OnBannerError-- code : " + code + "--message : " + message;
            PrintD(TAG_banner, mes);
            ReleaseBannerAdObject();
            if (needShowBannerAd)
            {
                LoadBannerAd();
            }
        });
        _mediationBannerAd.OnBannerAdLoaded = (() =>
        {
            if (bannerAd != _mediationBannerAd)
            {
                return;
            }
            isLoadingBannerAd = false;
            PrintD(TAG_banner, "OnBannerAdLoad");
            RegisterBannerAdInteractionListener();//模版必须监听
            

			if (needShowBannerAd)
            {
				ShowBannerAd();
            }
            else
            {
                ReleaseBannerAdObject();
            }
        });

        LGBannerAdRequestParams requestParams2 = new LGBannerAdRequestParams();
        requestParams2.expectedImageSize=new LGBaseAdRequestParams.ExpectedImageSize(width, height);
        //android设备
        requestParams2.android_AdId = androidAdId;
        //ios设备
        requestParams2.ios_AdId = iosAdId;
        requestParams2.videoPlayOrientation = orientation;
        //是否展示廣告關閉按鈕
        requestParams2.allowShowCloseBtn = allowShowCloseBtn;
        _mediationBannerAd.LoadBannerAd(requestParams2);
        isLoadingBannerAd = true;

    }

    private void RegisterBannerAdInteractionListener()
    {
        _mediationBannerAd.OnAdShow_Interaction = (onDidBecomeVisible);
        _mediationBannerAd.OnAdClicked_Interaction = (onDidClick);
        _mediationBannerAd.OnAdOpened_Interaction = (onWillPresentAdDetail);
    }
    
    private void onDidBecomeVisible()
    {
        PrintD(TAG_banner, "onDidBecomeVisible");
    }

    private void onWillPresentAdDetail()
    {
        PrintD(TAG_banner, "onWillPresentFullScreenModal");
    }

    private void onDidClick()
    {
        PrintD(TAG_banner, "onDidClick");
    }

    private void onDidClosed(string ios_dislikeID, string ios_dislikeName)
    {
        PrintD(TAG_banner, "onDidClosed-" + ios_dislikeID + "-" + ios_dislikeName);

        ReleaseBannerAdObject();
        needShowBannerAd = false;
    }
    
    public void ReleaseBannerAdObject()
    {
        if (_mediationBannerAd != null)
        {
            _mediationBannerAd.RemoveBannerAd();
        }
        _mediationBannerAd = null;
        // 未完成的加载属于已移除的广告，下次显示重新加载
        isLoadingBannerAd = false;
    }
    
    private void ShowBannerAd()
    {
#if UNITY_ANDROID || UNITY_IPHONE
        if (isLoadingBannerAd)
        {
            PrintD(TAG_banner, "广告正在加载中...");
            return;
        }

        if (_mediationBannerAd == null)
        {
            PrintE(TAG_banner, "请先加载广告");
            return;
        }
        GetDevicePrivacyInfo((phoneWidth, phoneHeight) => {
            float a_phoneRatio = (float)phoneWidth / Screen.width;
            int bannerHeight = (int)(phoneWidth * 50f / 320f * a_phoneRatio);
            //将位置置为 屏幕左上角
            int x = 0;
            //将位置置为 屏幕底部
            int y = phoneHeight - bannerHeight;

            _mediationBannerAd?.ShowBannerAd(x, y);
            Debug.Log("加载横幅 位置x  " + x + "  加载横幅 位置y" + y);
        });
#endif
    }
    
   private void GetDevicePrivacyInfo(Action<int, int> cb)
        {
            //获取设备隐私信息
            Singeton<LGDeviceInfoService>.Instance.QueryDevicePrivacyInfo(info =>
            {
                Debug.LogWarning("显示 获取设备隐私信息成功---," + $"设备信息为 : {Json.Serialize(info)}");
                var resolution = info["resolution"] as string;
                Debug.LogWarning("显示 设备分辨率：  " + resolution);
                string[] phoneSizes = resolution.Split('x');
                int phoneWidth = int.Parse(phoneSizes[0]);
                int phoneHeight = int.Parse(phoneSizes[1]);
                cb?.Invoke(phoneWidth, phoneHeight);
            }, (errorCode, errorMessage) =>
            {
                Debug.LogWarning($"显示获取设备隐私信息失败 errorCode = {errorCode}, errorMessage = {errorMessage}");
            });

        }

	#region 顶部横幅广告
	private const    string         TAG_banner        = "-BannerAd-";
	private LGAbsBannerAd          _mediationBannerAd = null;
	private bool                   isLoadingBannerAd = false;
	//是否需要显示bannder
	private bool                   needShowBannerAd = false;
	#endregion



	
	/// <summary>
	/// 开发者自定义用户协议
	/// </summary>
	public override void OpenUserProtocol()
	{
		LGSDKDevKit.DevKitBaseService.OpenUserProtocol();
	}

	/// <summary>
	/// 开发者自定义隐私协议
	/// </summary>
	public override void OpenPrivacyProtocol()
	{
		LGSDKDevKit.DevKitBaseService.OpenPrivacyProtocol();
	}

	/// <summary>
	/// 开发者自定义个人信息取得清单
	/// </summary>
	public override void OpenIdentifyProtocol()
	{
		LGSDKDevKit.DevKitBaseService.OpenIdentifyProtocol();
	}

	/// <summary>
	/// 个性化设置window关闭的回调
	/// </summary>
	/// <param name="onClose"></param>
	public override void SetPersonalPrivacySettingOnClose(Action onClose)
	{
		Singeton<LGPersonalPrivacySettingService>.Instance.OnClose += () =>
		{
			string message = "Personal Privacy Setting window did close";
			PrintD("PersonalPrivacy", message);
			onClose?.Invoke();
		};
	}

	/// <summary>
	/// 个性化设置window打开的回调
	/// </summary>
	/// <param name="onShow"></param>
	public override void SetPersonalPrivacySettingOnShow(Action onShow)
	{
		Singeton<LGPersonalPrivacySettingService>.Instance.OnShow += () =>
		{
			string message = "Personal Privacy Setting window did open";
			PrintD("PersonalPrivacy", message);
			onShow?.Invoke();
		};
	}

	/// <summary>
	/// 打开个性化设置Window
	/// </summary>
	public override void OpenPersonalPrivacySettingsWindow()
	{
		Singeton<LGPersonalPrivacySettingService>.Instance.OpenPersonalPrivacySettingsWindow();
	}

	/// <summary>
	/// 获取适龄提示
	/// </summary>
	public override string FetchAgeLimitTips()
	{
		return LGSDKDevKit.DevKitBaseService.FetchAgeLimitTips();
	}

	/// <summary>
	/// 获取设备ID
	/// </summary>
	/// <returns></returns>
	public override string GetDeviceID()
	{
		return DeviceID;
	}
	
		#region 账户系统
	public string DeviceID;
	public string InstallID;
	public string SsID;
	public string UserUniqueID;
	
	private LGAbsAccount _account;
	
	/// <summary>
	/// 初始化账户系统
	/// </summary>
	private void InitAccountSys()
	{
		//账户登录，切换账户，绑定账户
		_account = new LGAndroidAccount();

		//登录，绑定账户，切换账户成功后回调
		LGAbsAccount.GlobalLoginSuccessCallback = ((user, mode) =>
		{
			var loginUserArgs = new LoginUserArgs(user);
			switch (mode)
			{
				case LGLoginInvokeMode.NormalLogin:
					onLoginSuccess(loginUserArgs);
					break;
				case LGLoginInvokeMode.VisitorBind:
					onVisitorBindSuccess(loginUserArgs);
					break;
				case LGLoginInvokeMode.SwitchAccount:
					onSwitchAccountSuccess(loginUserArgs);
					break;
			}
		});

		//登录，绑定账户，切换账户失败后回调
		LGAbsAccount.GlobalLoginFailCallback = ((errorCode, errorMessage, mode) =>
		{
			switch (mode)
			{
				case LGLoginInvokeMode.NormalLogin:
					onLoginFail(errorCode, errorMessage);
					break;
				case LGLoginInvokeMode.VisitorBind:
					onVisitorBindFail(errorCode, errorMessage);
					break;
				case LGLoginInvokeMode.SwitchAccount:
					onSwitchAccountFail(errorCode, errorMessage);
					break;
			}
		});

		//登录弹框弹出的回调（弹出时才会回调，后台不弹出时不回调）
		LGAbsAccount.GlobalLoginBoxPopCallback = (() =>
		{
			onLoginBoxPop();
		});
	}
	
	/// <summary>
	/// 开发者主动调用登录
	/// </summary>
	public override void NormalLogin()
	{
		_account.NormalLogin();
	}

	/// <summary>
	/// 切换账户
	/// </summary>
	public override void SwitchAccount()
	{
		_account.SwitchAccount();
	}

	/// <summary>
	///游客账户绑定抖音账户
	/// </summary>
	public override void VisitorBindAccount()
	{
		_account.VisitorBindAccount();
	}

	/// <summary>
	/// 当前账户是否为游客账户
	/// </summary>
	/// <returns></returns>
	public override bool IsVisitor()
	{
		return _account.IsVisitor();
	}

	/// <summary>
	/// 返回一个包含账户信息
	/// </summary>
	public override void QueryAccountInfo()
	{
		_account.QueryAccountInfo(info =>
		{
			onQueryAccountInfoSuccess(info);
		}, (i, s) =>
		{
			onQueryAccountInfoFail(i, s);
		});
	}

	/// <summary>
	/// 显示修改昵称UI
	/// </summary>
	public override void UpdateNickname()
	{
		_account.UpdateNickname(s =>
		{
			onUpdateNicknameSuccess(s);
		}, (i, s) =>
		{
			onUpdateNicknameFail(i, s);
		});
	}

	/// <summary>
	/// 账户注销
	/// </summary>
		public override void CloseAccount()
		{
			_account.CloseAccount(s =>
			{
				onCloseAccountSuccess(s);
			}, (i, s) =>
			{
				onCloseAccountFail(i, s);
			});
		}

	/// <summary>
	/// 账户解绑
	/// </summary>
	public override void Unbind()
	{
		_account.UnBindDouyinAccount(user =>
		{
			var loginUserArgs = new LoginUserArgs(user);
			onUnbindSuccess(loginUserArgs);
		}, (i, s) => { onUnbindFail(i, s); });
	}

	//登录成功的回调
	private void onLoginSuccess(LoginUserArgs args)
	{
		Debug.Log("Account login succ!!");
		Debug.Log(args);
		var isVis = IsVisitor();
		Debug.Log("Account is Visitor = " + isVis);
	}

	//游客绑定成功的回调
	private void onVisitorBindSuccess(LoginUserArgs args)
	{
	}

	//切换账户成功的回调
	private void onSwitchAccountSuccess(LoginUserArgs args)
	{
	}

	//登录失败的回调
	private void onLoginFail(int i, string s)
	{
		Debug.Log("Account login fail!!");
		Debug.Log("Account login error code " + i);
		Debug.Log("Account login error msg " + s);
	}

	//游客绑定失败的回调
	private void onVisitorBindFail(int i, string s)
	{
	}

	//切换账户失败的回调
	private void onSwitchAccountFail(int i, string s)
	{
	}

	//登录弹框弹出时
	//即接口返回中needLoginPrompt=true时
	private void onLoginBoxPop()
	{
		Debug.Log("onLoginBoxPop");
	}

	//获取账户信息成功
	private void onQueryAccountInfoSuccess(Dictionary<string, object> info)
	{
	}

	//获取账户信息失败
	private void onQueryAccountInfoFail(int i, string s)
	{
	}

	//验证昵称和头像成功
	private void onUpdateNicknameSuccess(string s)
	{
	}

	//验证昵称和头像失败
	private void onUpdateNicknameFail(int i, string s)
	{
	}

	//账户注销成功
	private void onCloseAccountSuccess(string s)
	{
	}

	//账户注销失败
	private void onCloseAccountFail(int i, string s)
	{
	}

	//账户解绑
	private void onUnbindSuccess(LoginUserArgs args)
	{
	}

	private void onUnbindFail(int i, string s)
	{
	}
	#endregion




	#region 兑换码系统
	public override void Redeem(string redeemCode, Action<string> succCB, Action<int, string> failCB)
	{
		LGAbsRedemtion.OnInquireSuccess = (json =>
		{
			Debug.Log("OnRedemptionInquireSuc-- 兑换码详情json : " + json);
			succCB?.Invoke(json);
		});

		LGAbsRedemtion.OnInquireFail = ((code, message) =>
		{
			Debug.Log("OnRedemptionInquireError-- code : " + code + "--message : " + message);
			failCB?.Invoke(code, message);
		});
		Debug.Log("Redeem 被调用code:"+redeemCode);
		LGSDKAccount.RedemptionService.InquireRedeemCode(redeemCode);
	}

	public override void ConfirmCode(string redeemCode, Action<string> succCB, Action<int, string> failCB)
	{
		LGAbsRedemtion.OnConfirmRedeemSuccess = ((result) =>
		{
			Debug.Log("OnRedemptionConfirmSuc-- result : " + result);
			succCB?.Invoke(result);
		});

		LGAbsRedemtion.OnConfirmRedeemFail = ((code, message) =>
		{
			Debug.Log("OnRedemptionConfirmError-- code : " + code + "--message : " + message);
			failCB?.Invoke(code, message);
		});
		LGSDKAccount.RedemptionService.ConfirmRedeemCode(redeemCode);
	}
		#endregion

		#region 反馈系统
	
	/// <summary>
	/// 打开用户反馈界面
	/// </summary>
	public override void OpenUserFeedback()
	{
		LGAbsFeedback.OnOpenSuccess = (() =>
		{
			Debug.Log("反馈系统打开成功");
		});

		LGAbsFeedback.OnOpenFail = ((code, message) =>
		{
			Debug.Log(string.Format("反馈系统打开失败: code={0},msg={1}", code, message));
		});

		LGAbsFeedback.OnClose = (feedbackSuccess =>
		{
			Screen.orientation = ScreenOrientation.AutoRotation;
			Debug.Log("反馈系统关闭,用户反馈成功: " + feedbackSuccess);
		});

		LGSDKAccount.FeedbackService.OpenUserFeedback();
	}
#endregion

#region 日志系统

	private void PrintD(string TAG, string msg)
	{
		ByteDance.Union.Log.D(TAG + msg);
	}

	private void PrintE(string TAG, string msg)
	{
		ByteDance.Union.Log.E(TAG + msg);
	}

	/// <summary>
	/// 打点系统
	/// </summary>
	public override void Log(string a_name, Dictionary<string, object> a_param_s)
	{
		var json =JsonConvert.SerializeObject(a_param_s,Newtonsoft.Json.Formatting.Indented);
		LGSDKCore.AppLogService.OnEventV3(a_name,json);
	}
	
	public override string GetLogEventStr(string type)
	{
		switch (type)
		{
			case "init":
				return "ohayoo_game_init";
			case "guide":
				return "ohayoo_game_guide";
			case "levelup":
				return "ohayoo_game_levelup";
			case "request":
				return "ohayoo_game_request";
			case "send":
				return "ohayoo_game_send";
			case "button_show":
				return "ohayoo_game_button_show";
			case "button_click":
				return "ohayoo_game_button_click";
			case "show":
				return "ohayoo_game_show";
			case "show_end":
				return "ohayoo_game_show_end";
			case "task":
				return "ohayoo_game_task";
			case "unlock":
				return "ohayoo_game_unlock";
			case "otherlevelup":
				return "ohayoo_game_k_event_type_otherlevelup";
			case "totalonlinetime":
				return "ohayoo_game_k_event_type_totalonlinetime";
			case "superbig_start_end":
				return "ohayoo_superbig_start_end";
			case "spring2023_commitfish":
				return "ohayoo_spring2023_conmmitfish";
			case "fps":
				return "ohayoo_game_fps";
		}
		return type;
	}
	public override string GetADRitId(string type)
	{
		if (type == "激励视频")
		{
			return "102364598";
			
		}
		return "";
	}
#endregion

	#region 系统操作

	public override void  IOS_RequireIDFA(Action<bool, string> requireCallback)
	{
	}
	
	public override void IOS_InAppRating()
	{
	}

	#endregion
}
