/// <summary>
/// Loads the static tables after an engine reset and walks chapter 1: its stages, and each stage's
/// sections. In every wave group, the first field must name an attribute row, and the first two
/// fields a level row. It then spot-checks named units, bullets, buildings and examples, and checks
/// that an absent chapter such as 99 gives null.
/// </summary>
public class TableTests
{
	[Fact]
	public void EveryGetterAnswersFromTheShippedFiles()
	{
		UnityEngine.Engine.Reset();
		var mgr = XStaticMgr.instance;
		mgr.Init();
		var chapter = mgr.GetChapterTable(1);
		Assert.Equal("Fight", chapter.scene);
		var stages = mgr.GetStageTables(1);
		Assert.True(stages.Count >= 2);
		// The flagged call must return as many stages as the plain one.
		Assert.Equal(stages.Count, mgr.GetStageTables(1, true).Count);
		foreach (var stage in stages)
		{
			var sections = mgr.GetSectionTables(1, stage.stage);
			Assert.True(sections.Count >= 2);
			foreach (var section in sections)
			{
				// Every wave group names an enemy with attributes and a level row: "id,lv,delay,path|...".
				foreach (string group in section.wave.Split('|'))
				{
					string[] f = group.Split(',');
					Assert.NotNull(mgr.GetSattributeTable(f[0]));
					Assert.NotNull(mgr.GetSBingZhonglvTable(f[0], int.Parse(f[1])));
				}
			}
		}
		foreach (string unit in new[] { "p1", "p1_caidan", "b1", "bc1", "bb1", "s4" })
			Assert.NotNull(mgr.GetSattributeTable(unit));
		Assert.Contains(mgr.GetAllBingZhong("bs"), b => b.id == "bs3");
		Assert.NotNull(mgr.GetZiDan(mgr.GetSattributeTable("p1").zidan_id));
		Assert.NotNull(mgr.GetJianZhuLv(mgr.GetAllJianZhu()[0].id, 1));
		Assert.NotNull(mgr.GetJianZhu("b1"));
		Assert.NotNull(mgr.GetSbingzhongTable("bs1"));
		Assert.NotNull(mgr.GetExample(1));
		Assert.Null(mgr.GetChapterTable(99));
	}
}
