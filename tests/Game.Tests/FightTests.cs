using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using static EngineRun;

// The fight in-process: the launcher boots into it, then waves, bullets and kills run through the game's code.
public class FightTests
{
	// Boots into the fight with no unit firing on its own (the game's debug filter), so only what a test does hits.
	static void StartFight()
	{
		NewEngine();
		XGameDebug.instance.only_can_shoot_obj_id = "none";
		SceneManager.LoadScene("Boot");
		Step(5);
		Assert.NotNull(XGame.instance.baseCar);
	}

	static XFightObject[] Enemies() => Object.FindObjectsOfType<XFightObject>().Where(f => !f.isGood && !f.IsDead()).ToArray();

	static XFightObject Enemy(string id, float x, float z)
	{
		XFightObject e = XObjectCreate.CreateFight("", id, false, x, z, Quaternion.identity, 1);
		XGame.instance.AddFightObject(e); // as the base's spawner does
		Step(0.2f);
		return e;
	}

	// A straight bullet from 3 units in front, no spread.
	static void ShootAt(XBaseObject target, int atk)
	{
		Vector3 at = target.transform.position + new Vector3(0, 0.5f, 0);
		XZidanObject.Create("zd_p1", true, at + new Vector3(0, 0, -3), at, atk, 0, "p1", XGame.instance.playerObj);
	}

	[Fact]
	public void WaveSpawnsAtTheBaseWalksToTheCarAndEachArrivalCostsOneHp()
	{
		try
		{
			StartFight();
			Vector3 car = XGame.instance.baseCar.transform.position;
			Vector3 spawn = XGame.instance.baseBuild.transform.Find("rotate/off_point").position;
			XGame.instance.NextSection(true);
			Step(1);
			XFightObject first = Assert.Single(Enemies());
			Assert.Equal("e1", first.sdata.id);
			Assert.True(Vector3.Distance(first.transform.position, spawn) < 3);
			float start = Vector3.Distance(first.transform.position, car);
			Step(5);
			Assert.True(Vector3.Distance(first.transform.position, car) < start - 4);
			Step(20);
			Assert.InRange(XGame.instance.baseCar.Hp, 0, 3);
		}
		finally { XGameDebug.instance.only_can_shoot_obj_id = ""; }
	}

	[Fact]
	public void BulletsHitThroughTheirTriggersAndResistancesCutTheDamage()
	{
		try
		{
			StartFight();
			XFightObject e1 = Enemy("e1", 8, -2), e2 = Enemy("e2", 8, 2);
			ShootAt(e1, 50);
			ShootAt(e2, 50);
			Step(0.5f);
			Assert.Equal(e1.TotalHp - 50, e1.Hp);
			Assert.Equal(e2.TotalHp - 35, e2.Hp); // 30% against bullets

			// A mortar shell lands between two enemies and its blast hurts each of them once.
			XFightObject a = Enemy("e1", 1.5f, 6), b = Enemy("e1", 3.5f, 6);
			XLiuDanLineZiDanObject.Create("zd_bs2", true, new Vector3(2.5f, 1, 0), new Vector3(2.5f, 0, 6), 30, 0, "bs2", null);
			Step(3);
			Assert.Equal(a.TotalHp - 30, a.Hp);
			Assert.Equal(b.TotalHp - 30, b.Hp);

			// A shell falling on two enemies at once lands once: one blast, 30 each.
			XFightObject c = Enemy("e1", 8, -6), d = Enemy("e1", 8, -6);
			XLiuDanLineZiDanObject.Create("zd_bs2", true, new Vector3(8, 1, -12), new Vector3(8, 0, -6), 30, 0, "bs2", null);
			Step(3);
			Assert.Equal(c.TotalHp - 30, c.Hp);
			Assert.Equal(d.TotalHp - 30, d.Hp);
		}
		finally { XGameDebug.instance.only_can_shoot_obj_id = ""; }
	}

	[Fact]
	public void AMotherNestHatchedFromAnEggHatchesThreeYoungWithoutFaults()
	{
		try
		{
			StartFight();
			var faults = new System.Collections.Generic.List<string>();
			Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Exception) faults.Add(text); };
			Enemy("e1", 8, -2); // the nest has no range: any live enemy makes a fighter AI aim
			XBuildObject egg = Object.FindObjectsOfType<XBuildObject>().First(b => b.sdata.id == "b1");
			egg.zuobi_soldier_id = "bs3";
			Assert.True(egg.LevelUp());
			Step(5);
			var mother = Assert.IsType<XMotherFightObject>(egg.mySoldier);
			Assert.Equal(3, mother.littleS.Count(l => l != null && !l.IsDead()));
			Assert.Empty(faults);
		}
		finally { XGameDebug.instance.only_can_shoot_obj_id = ""; }
	}

	[Fact]
	public void AKillPaysItsFightMoneyAndExp()
	{
		try
		{
			StartFight();
			XFightObject e = Enemy("e1", 8, -2);
			long money = XMainFightUi.instance.FightMoney, exp = XMainFightUi.instance.FightExp;
			ShootAt(e, 100);
			Step(0.5f);
			Assert.True(e.IsDead());
			Step(e.sdata.default_dead_time + 1);
			Assert.Equal(money + e.sdata.dead_tili, XMainFightUi.instance.FightMoney);
			Assert.Equal(exp + e.sdata.dead_exp, XMainFightUi.instance.FightExp);
		}
		finally { XGameDebug.instance.only_can_shoot_obj_id = ""; }
	}

	[Fact]
	public void APooledBulletFliesForItsNewShooterNotTheLastOne()
	{
		try
		{
			StartFight();
			XZidanObject first = XZidanObject.Create("zd_p1", true, new Vector3(8, 1, 8), new Vector3(8, 1, 9), 1, 0, "p1", XGame.instance.playerObj);
			Step(1);
			Assert.False(first.gameObject.activeSelf);
			// Reused with no shooter (past bullets pooled by earlier fights): it flies its 1 unit
			// (0.05 s), not the player's range plus one (0.35 s).
			XZidanObject again;
			do again = XZidanObject.Create("zd_p1", true, new Vector3(8, 1, 8), new Vector3(8, 1, 9), 1, 0, "", null); while (again != first);
			Step(0.2f);
			Assert.False(again.gameObject.activeSelf);
		}
		finally { XGameDebug.instance.only_can_shoot_obj_id = ""; }
	}

	[Fact]
	public void ABaseAndACarWithNoExplosionStillShowTheirWrecks()
	{
		try
		{
			StartFight();
			XBaseBuildObject bb = XGame.instance.baseBuild;
			XCarObject car = XGame.instance.baseCar;
			bb.mn.modelBoom = null;
			car.mn.modelBoom = null;
			Transform bbDead = bb.transform.Find("rotate/dead"), carDead = car.transform.Find("rotate/dead");
			bb.SimDead();
			car.SimDead();
			Assert.True(bbDead.gameObject.activeSelf);
			Assert.True(carDead.gameObject.activeSelf);
		}
		finally { XGameDebug.instance.only_can_shoot_obj_id = ""; }
	}
}
