/*
 * Checks the ad and init layer in two ways. Whole host runs must log each platform's init and save
 * the AB config only once per data dir. In-process runs step the engine, click ad buttons by name
 * and count the callbacks. Tipped and LoadingOpen read the screen by scanning every live object.
 * AssertRestored checks that a rewarded flow left the game unpaused, with time scale 1, music ban
 * 0, the sound switch as before and no loading view.
 */
using System;
using System.Linq;
using UnityEngine;
using static EngineRun;

public class SdkTests
{
	static bool Tipped(string text) => Engine.AllObjects().Any(o => o.GetComponent<XTipsView>()?.str == text);

	static bool LoadingOpen() => Engine.AllObjects().Any(o => o.GetComponent<XLoadingUiSmall>() != null);

	// The rewarded flow paused, muted and blocked the game; every outcome must hand it back as the player left it.
	static void AssertRestored(bool soundWasOn)
	{
		Assert.Equal(1f, Time.timeScale);
		Assert.False(XUpdate.IsPause());
		Assert.Equal(0, XMusic.ban);
		// Compared with the switch set before the ad, so both the off round and the on round are
		// covered.
		Assert.Equal(soundWasOn, XSound.IsOnOff());
		Assert.False(LoadingOpen());
	}

	[Fact]
	public void SdkInitialisesOnBothPlatformsAndSavesTheAbConfigOnce()
	{
		string demo = HostRun.Run(HostRun.NewDataDir(), "wait 2\nquit\n");
		Assert.Contains("sdkdemo 初始化 回调成功", demo);
		Assert.Contains("XSdk OnInit", demo);

		string dir = HostRun.NewDataDir();
		string lg = HostRun.Run(dir, "wait 2\nquit\n", "--sdk");
		Assert.Contains("sdk 初始化 回调成功", lg);
		Assert.Contains("XSdk 初始", lg);
		Assert.Contains("ABConfig Save:  use_config", lg);

		// Same data dir: init runs again, but the config saved by the previous run is not saved a
		// second time.
		string again = HostRun.Run(dir, "wait 2\nquit\n", "--sdk");
		Assert.Contains("XSdk 初始", again);
		Assert.DoesNotContain("ABConfig Save", again);
	}

	[Fact]
	public void DemoRewardedAdRewardsAfterTheCountdownOrFailsOnGiveUpAndRestoresTheGame()
	{
		NewEngine();
		XSdk.instance.Reg<XSdkPlatformDemo>();
		XSound.OnOff(false);
		int reward = 0, fail = 0;

		XSdkHelper.GuangGaoReward(() => reward++, "p", "t", "0", () => fail++);
		Engine.Step(1f / 30f);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(1, XMusic.ban);
		// At 20 s the countdown is still running, so close opens a prompt and continuing pays
		// nothing; 11 s later, close pays the reward.
		Step(20);
		Click("closeBtn");
		Click("jixuBtn");
		Assert.Equal(0, reward + fail);
		Step(11);
		Click("closeBtn");
		Assert.Equal((1, 0), (reward, fail));
		AssertRestored(false);

		XSound.OnOff(true);
		XSdkHelper.GuangGaoReward(() => reward++, "p", "t", "0", () => fail++);
		Step(1);
		Click("closeBtn");
		Click("fangqiBtn");
		Assert.Equal((1, 1), (reward, fail));
		Assert.True(Tipped("抱歉，广告异常关闭，未能获取奖励"));
		AssertRestored(true);
	}

	[Fact]
	public void ARewardedAdThatNeverLoadsTimesOutWithATipAndResumesTheGame()
	{
		NewEngine();
		XSound.OnOff(true);
		XSdkHelper.Reg(null);
		Step(0.5f);
		int loadFail = 0;

		XSdkHelper.GuangGaoReward(null, "p", "t", "0", null, () => loadFail++);
		// Still paused at 2.5 s and timed out by 3.5 s, so the load-failure callback runs once and
		// the tip shows.
		Step(2.5f);
		Assert.Equal(0f, Time.timeScale);
		Step(1);
		Assert.Equal(1, loadFail);
		Assert.True(Tipped("广告视频加载失败"));
		AssertRestored(true);
	}

	[Fact]
	public void ABannerClosedWhileLoadingLoadsAgainOnTheNextShowAndTheSecondRewardSlotOpensItsAd()
	{
		NewEngine();
		XSdkHelper.Reg(null);
		Step(0.5f);
		int loads = 0;
		Application.logMessageReceived += (text, stack, type) => { if (text.Contains("load banner ad")) loads++; };
		XSdkHelper.GuangGaoBannerShow();
		Engine.Step(1f / 30f); // the device answers; the banner's load is pending
		Assert.Equal(1, loads);
		// Closing while the load is pending must not stop the next show from asking for a load
		// again.
		XSdkHelper.GuangGaoBannerClose();
		Step(0.2f);
		XSdkHelper.GuangGaoBannerShow();
		Step(0.2f);
		Assert.True(loads > 1);
		XSdkHelper.GuangGaoBannerClose();

		bool opened = false;
		// No step comes between the call and the check, so the open callback must run within the
		// call.
		XSdk.instance.GuangGaoReward_two(null, null, null, () => opened = true);
		Assert.True(opened);
	}

	[Fact]
	public void WithNoPlatformAdsSucceedAndRedeemFailsAfterASecondOfRealTime()
	{
		NewEngine();
		XSound.OnOff(true);
		bool inited = false, closed = false;
		int reward = 0, redeemFail = 0;
		XSdk.instance.Init(() => inited = true);
		XSdkHelper.GuangGaoReward(() => reward++, "p", "t", "0");
		XSdkHelper.GuangGaoFullScreen(() => closed = true);
		Engine.Step(1f / 30f);
		Assert.True(LoadingOpen());
		// No reward at 0.8 s and one by 1.2 s: with no platform, the reward arrives somewhere in
		// between.
		Step(0.8f);
		Assert.Equal(0, reward);
		Step(0.4f);
		Assert.True(inited && closed);
		Assert.Equal(1, reward);
		AssertRestored(true);

		XSdkHelper.InquireRedeem("CODE", s => { }, (code, msg) => redeemFail += code);
		XSdkHelper.ConfirmCode("CODE", s => { }, (code, msg) => redeemFail += code);
		Step(1.2f);
		// The two failure codes sum to -2, and the loading view has closed again.
		Assert.Equal(-2, redeemFail);
		Assert.False(LoadingOpen());
	}

	[Fact]
	public void ParseRedeemRewardsReadsEveryToolWhateverTheCountsType()
	{
		// The counts come as an integer, a string and a number past the int range, and all three
		// are read.
		var r = XSdkRedeem.ParseRedeemRewards("{\"tools\":[{\"name\":\"金币\",\"key\":\"money\",\"count\":100},"
			+ "{\"name\":\"钻石\",\"key\":\"gem\",\"count\":\"5\"},{\"name\":\"经验\",\"key\":\"exp\",\"count\":12345678901}]}");
		Assert.Equal(new[] { "money:100", "gem:5", "exp:12345678901" }, r.Select(x => x.key + ":" + x.num));
		Assert.Equal("金币", r[0].name);
		// With no tools array the result is null, not an empty list; a count that is not a number
		// throws.
		Assert.Null(XSdkRedeem.ParseRedeemRewards("{\"code\":0}"));
		Assert.Throws<FormatException>(() => XSdkRedeem.ParseRedeemRewards("{\"tools\":[{\"name\":\"a\",\"key\":\"a\",\"count\":\"x\"}]}"));
	}
}
