using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class SdkTests
{
	const float Step = 1f / 30f;

	static void Fresh()
	{
		Engine.Reset();
		Engine.dataPath = HostRun.NewDataDir();
	}

	static void Wait(float seconds)
	{
		for (float t = 0; t < seconds; t += Step) Engine.Step(Step);
	}

	static void Click(string name)
	{
		EventSystem.Click(Engine.AllObjects().First(o => o.activeInHierarchy && o.name == name));
		Engine.Step(Step);
	}

	static bool Tipped(string text) => Engine.AllObjects().Any(o => o.GetComponent<XTipsView>()?.str == text);

	static bool LoadingOpen() => Engine.AllObjects().Any(o => o.GetComponent<XLoadingUiSmall>() != null);

	// The rewarded flow paused, muted and blocked the game; every outcome must hand it back as the player left it.
	static void AssertRestored(bool soundWasOn)
	{
		Assert.Equal(1f, Time.timeScale);
		Assert.False(XUpdate.IsPause());
		Assert.Equal(0, XMusic.ban);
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

		string again = HostRun.Run(dir, "wait 2\nquit\n", "--sdk");
		Assert.Contains("XSdk 初始", again);
		Assert.DoesNotContain("ABConfig Save", again);
	}

	[Fact]
	public void DemoRewardedAdRewardsAfterTheCountdownOrFailsOnGiveUpAndRestoresTheGame()
	{
		Fresh();
		XSdk.instance.Reg<XSdkPlatformDemo>();
		XSound.OnOff(false);
		int reward = 0, fail = 0;

		XSdkHelper.GuangGaoReward(() => reward++, "p", "t", "0", () => fail++);
		Engine.Step(Step);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(1, XMusic.ban);
		Wait(20);
		Click("closeBtn");
		Click("jixuBtn");
		Assert.Equal(0, reward + fail);
		Wait(11);
		Click("closeBtn");
		Engine.Step(Step);
		Assert.Equal((1, 0), (reward, fail));
		AssertRestored(false);

		XSound.OnOff(true);
		XSdkHelper.GuangGaoReward(() => reward++, "p", "t", "0", () => fail++);
		Wait(1);
		Click("closeBtn");
		Click("fangqiBtn");
		Engine.Step(Step);
		Assert.Equal((1, 1), (reward, fail));
		Assert.True(Tipped("抱歉，广告异常关闭，未能获取奖励"));
		AssertRestored(true);
	}

	[Fact]
	public void LgStandInFillsNoAdSoBothRewardSlotsFailWithATipAndResume()
	{
		Fresh();
		XSound.OnOff(true);
		bool inited = false;
		XSdkHelper.Reg(() => inited = true);
		Wait(0.5f);
		Assert.True(inited);
		int loadFail = 0, loadFailTwo = 0;

		XSdkHelper.GuangGaoReward(null, "p", "t", "0", null, () => loadFail++);
		Wait(2.5f);
		Assert.Equal(0f, Time.timeScale);
		Wait(1);
		Assert.Equal(1, loadFail);
		Assert.True(Tipped("广告视频加载失败"));
		AssertRestored(true);

		XSdkHelper.GuangGaoReward_two(null, "p", "t", "0", null, () => loadFailTwo++);
		Wait(3.5f);
		Assert.Equal(1, loadFailTwo);
		AssertRestored(true);
	}

	[Fact]
	public void WithNoPlatformAdsSucceedAndRedeemFailsAfterASecondOfRealTime()
	{
		Fresh();
		XSound.OnOff(true);
		bool inited = false, closed = false;
		int reward = 0, redeemFail = 0;
		XSdk.instance.Init(() => inited = true);
		XSdkHelper.GuangGaoReward(() => reward++, "p", "t", "0");
		XSdkHelper.GuangGaoFullScreen(() => closed = true);
		Engine.Step(Step);
		Assert.True(LoadingOpen());
		Wait(0.8f);
		Assert.Equal(0, reward);
		Wait(0.4f);
		Assert.True(inited && closed);
		Assert.Equal(1, reward);
		AssertRestored(true);

		XSdkHelper.InquireRedeem("CODE", s => { }, (code, msg) => redeemFail += code);
		XSdkHelper.ConfirmCode("CODE", s => { }, (code, msg) => redeemFail += code);
		Wait(1.2f);
		Assert.Equal(-2, redeemFail);
		Assert.False(LoadingOpen());
	}

	[Fact]
	public void ParseRedeemRewardsReadsEveryToolWhateverTheCountsType()
	{
		var r = XSdkRedeem.ParseRedeemRewards("{\"tools\":[{\"name\":\"金币\",\"key\":\"money\",\"count\":100},"
			+ "{\"name\":\"钻石\",\"key\":\"gem\",\"count\":\"5\"},{\"name\":\"经验\",\"key\":\"exp\",\"count\":12345678901}]}");
		Assert.Equal(new[] { "money:100", "gem:5", "exp:12345678901" }, r.Select(x => x.key + ":" + x.num));
		Assert.Equal("金币", r[0].name);
		Assert.Null(XSdkRedeem.ParseRedeemRewards("{\"code\":0}"));
		Assert.Throws<FormatException>(() => XSdkRedeem.ParseRedeemRewards("{\"tools\":[{\"name\":\"a\",\"key\":\"a\",\"count\":\"x\"}]}"));
	}
}
