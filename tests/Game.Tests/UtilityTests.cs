/*
 * Each test drives one helper with known inputs: big numbers, string codecs, time, dice, refilling
 * counters, delayed calls, cooldowns, the update hub, watches, singletons, app saves, pools, rects
 * and component helpers. Timed tests start with NewEngine and advance stepped time with Step, so
 * their counts follow the steps given. The ones that read XTime.TimeStamp allow about a second of
 * slack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BigNumber;
using UnityEngine;
using UnityEngine.EventSystems;
using static EngineRun;

// The library parts the game calls everywhere, through their public calls.
public class UtilityTests
{
	/// <summary>
	/// One public field and one auto property, so that copying a component can be checked for both
	/// kinds of member.
	/// </summary>
	public class Probe : MonoBehaviour { public int a; public string b { get; set; } }
	/// <summary>
	/// A second component type, used to show that copying between different types gives null.
	/// </summary>
	public class OtherProbe : MonoBehaviour { }
	public class Solo : Singelton<Solo> { }

	[Fact]
	public void BigNumbersFormatAddSubtractAndCompare()
	{
		// BigNumber1024(n) is 2^n: 2^13 still prints in full as 8192, 2^14 prints as 16K, and 2^59
		// is 512 times 1024^5, shown with the suffix AA.
		Assert.Equal("8192", new BigNumber1024(13).ToString());
		Assert.Equal("16K", new BigNumber1024(14).ToString());
		Assert.Equal("512AA", new BigNumber1024(59).ToString());
		Assert.Equal("AAA", BigNumber1024.getHouZhuiByPow(310));

		// 1536 times 2^10 is 1.5 times 2^20, which prints as 1.5M once decimals are on.
		var m = new IntMultiplyBigNumber1024(1536, 10);
		m.SetXiaoShu(true);
		Assert.Equal("1.5M", m.ToString());
		// 9000 over 1024 is 8.789 with decimals on; after DelXiaoShu it prints 8192, the largest
		// power of two not above 9000.
		var k = new IntMultiplyBigNumber1024(9000, 0);
		k.SetXiaoShu(true);
		Assert.Equal("8.789K", k.ToString());
		k.DelXiaoShu();
		Assert.Equal("8192", k.ToString());

		var g = new IntMultiplyBigNumber1024(30);
		// Adding an int n adds 2^n, so 2^30 plus 2^30 equals 2^31.
		Assert.Equal(0, (g + 30).CompareTo(new IntMultiplyBigNumber1024(31)));
		Assert.True((new IntMultiplyBigNumber1024(29) + g).CompareTo(g) > 0);
		Assert.True(new IntMultiplyBigNumber1024(29).CompareTo(g) < 0);
		// 2^31 - 2^30 is 2^30: the difference must compare equal to it.
		Assert.Equal(0, (new IntMultiplyBigNumber1024(31) - 30).CompareTo(g));
		// 2^10 minus 2^3 is 1024 - 8 = 1016; taking away more than the whole stops at 0.
		Assert.Equal("1016", (new IntMultiplyBigNumber1024(10) - 3).ToString());
		Assert.Equal("0", (new IntMultiplyBigNumber1024(5) - 10).ToString());
		// A far smaller amount leaves the big number as it was.
		Assert.Equal(0, (new IntMultiplyBigNumber1024(40) - 5).CompareTo(new IntMultiplyBigNumber1024(40)));
	}

	[Fact]
	public void StringListsAndDictsReadAndWriteBothFormats()
	{
		// Empty and unparsable items become 0 rather than being dropped, so all four positions
		// stay.
		Assert.Equal(new[] { 1, 0, 0, 3 }, XStrAry.Read<int>("1,,x,3"));
		Assert.Empty(XStrAry.Read<int>(null));
		Assert.Equal(new[] { "a", "b" }, XStrAry.Read("a;b", ";;"));
		Assert.Equal("1;;2", XStrAry.Write(new List<int> { 1, 2 }, ";;"));
		Assert.Equal("", XStrAry.Write(new List<int>()));
		// An element type the reader cannot convert throws InvalidCastException.
		Assert.Throws<InvalidCastException>(() => XStrAry.Read<Vector3>("1"));

		// Rows split on '|', so the middle row, holding only a newline, has no items and writes
		// back as an empty row.
		var rows = XStrAryAry.Read("a,b|\n|c");
		Assert.Equal(new[] { 2, 0, 1 }, rows.Select(r => r.Count));
		Assert.Equal("a,b||c", XStrAryAry.Write(rows));

		// Entries without exactly two fields are dropped, so b and c,3,4 vanish.
		var pairs = XStrDict.Read<string, int>("a,1|b|c,3,4|d,4");
		Assert.Equal("a,1|d,4", XStrDict.Write(pairs));
		// WriteKv writes all keys, then '|', then all values.
		Assert.Equal("a,d|1,4", XStrDict.WriteKv(pairs));
		var cols = new XStrDict<int, int>();
		// ReadKv takes a key row and a value row, pairing 1 with 3 and 2 with 4.
		cols.ReadKv("1,2|3,4");
		Assert.Equal(4, cols.dict[2]);
		// Rows of unequal length leave the dict empty, clearing the pairs read before.
		cols.ReadKv("1,2|3");
		Assert.Empty(cols.dict);
		Assert.Equal("|", XStrDict.WriteKv(new Dictionary<int, int>()));
		// The key row 1,1 repeats a key, which throws.
		Assert.Throws<ArgumentException>(() => XStrDict.ReadKv<int, int>("1,1", "2,3"));
	}

	[Fact]
	public void TimeFormatsStampsAndDayBoundaries()
	{
		// 3725 s is 1 h 2 min 5 s; under an hour, 125 s drops the hour field.
		Assert.Equal("01:02:05", XTime.SecFormat(3725));
		Assert.Equal("02:05", XTime.SecFormat(125));
		Assert.Equal("00:03:53", XTime.secondToHMSAndToString(233));
		// The flag drops the hours, so 3725 s shows only 02:05.
		Assert.Equal("02:05", XTime.secondToHMSAndToString(3725, true));
		Assert.Equal("1970.01.02", XTime.secondToYYYYMMDD(86400));
		// 90061 is one day plus 1 h 1 min 1 s, so its day start is 86400.
		Assert.Equal(86400, XTime.GetTime0(90061));

		int now = XTime.TimeStamp;
		Assert.InRange(now - (DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds, -1, 1);
		int today = XTime.GetTime0(now);
		Assert.Equal(today + XTime.one_day, XTime.NextDayTime0());
		int monday = XTime.NextMondayTime0();
		// The next Monday lies 1 to 7 days ahead and is never today.
		Assert.InRange((monday - today) / XTime.one_day, 1, 7);
		Assert.Equal(DayOfWeek.Monday, new DateTime(1970, 1, 1).AddSeconds(monday).DayOfWeek);
		Assert.True(XTime.IsPassOneDay(0));
		Assert.False(XTime.IsPassOneDay(now));
		Assert.True(XTime.IsPassOneDay(today - 1));
	}

	[Fact]
	public void DicePicksStayInRangeAndFollowWeights()
	{
		int[] hits = new int[3];
		// With weights 1, 0 and 3 over 4000 draws, index 0 expects 1000 hits, and the zero weight
		// is never drawn.
		for (int i = 0; i < 4000; i++) hits[XShaiZi.RandProb(new[] { 1, 0, 3 })]++;
		Assert.Equal(0, hits[1]);
		Assert.InRange(hits[0], 800, 1200);
		Assert.Equal(-1, XShaiZi.RandProb(new[] { 0, 0 }));
		for (int i = 0; i < 200; i++)
			Assert.True(!XShaiZi.isProb100(0) && XShaiZi.isProb100(100) && !XShaiZi.isProb100(0f));
		// Range(3, 4) always gives 3, so its upper bound is excluded.
		Assert.Equal(3, XShaiZi.Range(3, 4));

		var bag = new List<int> { 1, 2, 3 };
		// The result is a shuffle of all three and leaves the input list in its order; asking for
		// more than it holds gives null.
		Assert.Equal(bag, XShaiZi.NoRepeatRandom(bag, 3).OrderBy(x => x));
		Assert.Equal(new[] { 1, 2, 3 }, bag);
		Assert.Null(XShaiZi.NoRepeatRandom(bag, 4));
		Assert.Equal("a", XShaiZi.RandDictionaryOne(new Dictionary<string, int> { { "a", 1 } }));
		Assert.Null(XShaiZi.RandDictionaryOne(new Dictionary<string, int>()));
	}

	[Fact]
	public void ResumeNumberRefillsWithTimeAndSpends()
	{
		int now = XTime.TimeStamp;
		// 3 units, with 150 s gone at 60 s each, refill 2 to make 5 (under the cap of 10), leaving
		// 30 s to the next.
		var r = new XResumeNumber(3, now - 150, 60, 10);
		Assert.Equal(5, r.GetCur());
		Assert.InRange(r.GetNextSec(), 29, 30);
		// Update saves 5 and moves the saved stamp on by whole intervals, so it sits 30 s back.
		r.Update();
		Assert.Equal(5, r.GetCurSave());
		Assert.InRange(XTime.TimeStamp - r.GetTimestampSave(), 30, 31);
		// Taking 10 from 5 stops at 0, and the negative amounts leave it at 0.
		r.Dec(10);
		r.Dec(-1);
		r.Add(-1);
		Assert.Equal(0, r.GetCur());
		// A plain Add stops at the cap of 10; Add with true goes past it, to 15.
		r.Add(20);
		Assert.Equal(10, r.GetCur());
		r.Add(5, true);
		Assert.Equal(15, r.GetCur());
		Assert.Equal(10, new XResumeNumber(9, now - 6000, 60, 10).GetCur());
		// With an interval of 0, nothing refills, whatever the elapsed time.
		Assert.Equal(2, new XResumeNumber(2, now - 6000, 0, 10).GetCur());
		Assert.Equal(7, new XResumeNumber(0, 0, 60, 10, 7).GetCur());
	}

	[Fact]
	public void LaterRunsOnItsClockUnlessCancelledClearedOrItsOwnerIsGone()
	{
		NewEngine();
		var log = new List<string>();
		// At time scale 0.5, scaled delays take twice as long: after 1.5 s the 0.5 s call and the
		// real 1 s call have run, and the scaled 1 s call runs by 2.5 s.
		XLater.Do(() => log.Add("scaled"), 1f);
		XLater.Do(() => log.Add("real"), 1f, true);
		XLater.Do(s => log.Add(s), 0.5f, "param");
		XLater.Cancel(XLater.Do(() => log.Add("cancelled"), 0.5f));
		Time.timeScale = 0.5f;
		Step(1.5f, 0.1f);
		Assert.Equal(new[] { "param", "real" }, log);
		Step(1f, 0.1f);
		Assert.Equal("scaled", log.Last());

		Time.timeScale = 1f;
		new GameObject("owner").AddComponent<Probe>().Later(() => log.Add("owned"), 0.2f);
		var gone = new GameObject("gone").AddComponent<Probe>();
		gone.Later(s => log.Add(s), 0.2f, "gone");
		int id = XLater.Do(() => log.Add("cancelled"), 0.3f);
		// A call scheduled inside another call still runs within the remaining steps.
		XLater.Do(() => { log.Add("outer"); XLater.Do(() => log.Add("inner")); }, 0.4f);
		Engine.Step(0.1f);
		XLater.Cancel(id);
		// The destroyed owner's call, the cancelled one and the one dropped by Clear never appear
		// in the log.
		UnityEngine.Object.Destroy(gone.gameObject);
		Step(0.6f, 0.1f);
		XLater.Do(() => log.Add("cleared"), 0.1f);
		XLater.Clear();
		Step(0.3f, 0.1f);
		Assert.Equal(new[] { "param", "real", "scaled", "owned", "outer", "inner" }, log);
	}

	[Fact]
	public void CdClaimsOnceUntilItRunsOutOrIsCleared()
	{
		NewEngine();
		// Cd answers false when it claims the name and true while it is cooling down; a zero
		// duration claims nothing.
		Assert.False(XCd.Cd("shot", 0.5f));
		Assert.True(XCd.Cd("shot", 0.5f));
		Assert.False(XCd.Cd("free", 0));
		Assert.False(XCd.IsCd("free"));
		Step(0.7f, 0.1f);
		Assert.False(XCd.IsCd("shot"));
		XCd.Cd("shot", 5);
		XCd.Clear();
		Assert.False(XCd.IsCd("shot"));
	}

	[Fact]
	public void UpdateRunsCallbacksEachFixedStepAndOwnsTheTimeScale()
	{
		NewEngine();
		int n = 0;
		Action cb = () => n++;
		// Two registrations and one UnReg leave one registration, which runs 5 times in 0.1 s,
		// once per fixed step.
		XUpdate.Reg(cb);
		XUpdate.Reg(cb);
		XUpdate.UnReg(cb);
		Step(0.1f, 0.1f);
		Assert.Equal(5, n);

		XUpdate.GameSpeed(2);
		XUpdate.Pause();
		Assert.True(XUpdate.IsPause());
		Assert.Equal(0, Time.timeScale);
		// A speed set while paused takes effect on Resume; a negative speed gives a time scale of
		// 0.
		XUpdate.GameSpeed(3);
		Assert.Equal(0, Time.timeScale);
		XUpdate.Resume();
		Assert.Equal(3, Time.timeScale);
		XUpdate.GameSpeed(-1);
		Assert.Equal(0, Time.timeScale);

		XUpdate.GameSpeed();
		XUpdate.Clear();
		n = 0;
		Step(0.1f, 0.1f);
		Assert.Equal(0, n);
	}

	[Fact]
	public void WatchCountsScaledOrRealTimePerName()
	{
		NewEngine();
		var w = XWatch.Create("t");
		var real = XWatch.Create("t", true);
		Assert.Same(w, XWatch.Create("t"));
		Assert.NotSame(w, real);
		Engine.Step(0.1f);
		Time.timeScale = 0.5f;
		Step(1f, 0.1f);
		// The scaled watch counts 0.1 s at scale 1 plus 1 s at 0.5, which is 600 ms.
		Assert.Equal(600, w.ms);
		// The real-time watch's first frame only takes its start time.
		Assert.Equal(1000, real.ms);
		w.ToDestroy();
		// After ToDestroy, a watch of that name starts again from 0.
		Assert.Equal(0, XWatch.Create("t").ms);
	}

	[Fact]
	public void InstancesStayOnePerNameAndDelayedCallsRunOnTheirClock()
	{
		NewEngine();
		Assert.Same(Solo.Instance(), Solo.Instance());
		var cd = XInstance.getInstance<XCd>();
		var other = XInstance.getInstance<XCd>("other");
		Assert.Same(cd, XInstance.getInstance<XCd>());
		Assert.Equal("other", other.gameObject.name);
		// With false, a missing instance is not created and the call returns null.
		Assert.Null(XInstance.getInstance<XCd>("none", false));
		UnityEngine.Object.Destroy(cd);
		Engine.Step(0.1f);
		// After a destroyed instance's frame passes, asking again builds a new one.
		var fresh = XInstance.getInstance<XCd>();
		Assert.True(fresh != null);
		Assert.NotSame(cd, fresh);
		UnityEngine.Object.Destroy(other.gameObject);
		Engine.Step(0.1f);
		Assert.True(XInstance.getInstance<XCd>("other") != null);

		var log = new List<string>();
		XInstance.StartInvokeAfter(() => log.Add("scaled"), 0.5f);
		XInstance.StopInvokeAfter(XInstance.StartInvokeAfter(() => log.Add("stopped"), 0.5f));
		XInstance.StartInvokeAfter(() => log.Add("real"), 0.5f, true);
		Time.timeScale = 0.5f;
		// At scale 0.5, the real 0.5 s call runs by 0.7 s and the scaled one only by 1.2 s; the
		// stopped call never runs.
		Step(0.7f, 0.1f);
		Assert.Equal(new[] { "real" }, log);
		Step(0.5f, 0.1f);
		Assert.Equal(new[] { "real", "scaled" }, log);
	}

	[Fact]
	public void OnAppSavesOnPauseFocusLossAndQuit()
	{
		NewEngine();
		int saves = 0;
		Action save = () => saves++;
		XOnApp.RegSave(save);
		XOnApp.RegSave(save);
		// Pausing runs both registrations; Quit adds one save; after one UnRegSave, pausing saves
		// nothing.
		Engine.Pause(true);
		Assert.Equal(2, saves);
		Engine.Pause(false);
		Assert.Equal(2, saves);
		Application.Quit();
		Assert.Equal(3, saves);
		XOnApp.UnRegSave(save);
		Engine.Pause(true);
		Assert.Equal(3, saves);
	}

	[Fact]
	public void PoolsHandOutFirstInFirstOutByName()
	{
		// Items come back in the order pushed, and an empty pool gives null.
		XPoolMgr.instance.Push("util_test", "a");
		XPoolMgr.instance.Push("util_test", "b");
		Assert.Equal("a", XPoolMgr.instance.Pop<string>("util_test"));
		Assert.Equal("b", XPoolMgr.instance.Pop<string>("util_test"));
		Assert.Null(XPoolMgr.instance.Pop<string>("util_test"));
	}

	[Fact]
	public void RectsMeasureInWorldCanvasAndScreen()
	{
		NewEngine();
		var canvas = new GameObject("canvas");
		canvas.AddComponent<Canvas>();
		canvas.transform.localScale = new Vector3(5, 5, 1);
		var panel = new GameObject("panel").AddComponent<RectTransform>();
		panel.transform.SetParent(canvas.transform);
		panel.transform.localScale = new Vector3(2, 3, 1);
		var a = new GameObject("a").AddComponent<RectTransform>();
		a.SetParent(panel.transform);
		a.sizeDelta = new Vector2(100, 100);
		a.localScale = new Vector3(0.5f, 0.5f, 1);
		a.position = new Vector3(10, 0, 0);
		// The world scale is 5·2·0.5 = 5 by 5·3·0.5 = 7.5, so 100 becomes 500 by 750, centred at x
		// 10: 10 - 250 = -240.
		Rect world = a.WorldRect();
		Assert.Equal((-240f, -375f, 500f, 750f), (world.x, world.y, world.width, world.height));
		// CanvasRect leaves out the canvas's own scale: 100·2·0.5 = 100 and 100·3·0.5 = 150.
		Assert.Equal(new Vector2(100, 150), a.CanvasRect());

		var b = new GameObject("b").AddComponent<RectTransform>();
		b.sizeDelta = new Vector2(10, 10);
		b.position = new Vector3(-200, 0, 0);
		// b spans -205 to -195, inside a's -240 to 260; a does not count as inside itself.
		Assert.True(b.Overlaps(a) && b.In(a));
		Assert.False(a.In(a));
		b.position = new Vector3(400, 0, 0);
		// At 400, b lies past a's right edge of 260.
		Assert.False(b.Overlaps(a, true));

		new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
		a.position = Vector3.zero;
		// With the camera at z -10 and a at the origin, the rect's centre is the screen's centre,
		// to one decimal place.
		Assert.Equal(Screen.width / 2f, a.CameraWorldRect().center.x, 1);
	}

	[Fact]
	public void ComponentHelpersCopyFieldsAndShareTriggerEntries()
	{
		NewEngine();
		var src = new GameObject("src").AddComponent<Probe>();
		src.a = 5;
		src.b = "x";
		src.enabled = false;
		var copy = new GameObject("copy").AddComponent(src);
		// The field and the property are copied, but the copy stays enabled.
		Assert.Equal((5, "x", true), (copy.a, copy.b, copy.enabled));
		Component other = new GameObject("other").AddComponent<OtherProbe>();
		Assert.Null(((Component)copy).GetCopyOf(other));

		var trigger = new GameObject("trigger").AddComponent<EventTrigger>();
		int hits = 0;
		trigger.AddEventTriggerListener(EventTriggerType.PointerClick, _ => hits++);
		trigger.AddEventTriggerListener(EventTriggerType.PointerClick, _ => hits += 10);
		trigger.AddEventTriggerListener(EventTriggerType.PointerDown, _ => hits += 100);
		// Both click listeners share one entry, so there are only two entries: click and down.
		Assert.Equal(2, trigger.triggers.Count);
		EventSystem.Click(trigger.gameObject);
		// One simulated click fires down and click: 100 + 1 + 10 = 111.
		Assert.Equal(111, hits);
	}
}
