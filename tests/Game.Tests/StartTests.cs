/*
 * Runs the headless host more than once over one data dir. The first run must create a player with
 * a 32-character id, reach the fight UI without exceptions and write the id to playerprefs.json,
 * and the next run must load that same id. The second test breaks the stored player value in both
 * playerprefs.json and the save_bak file. The start must then stop with the launcher's error and
 * never build the fight UI, leaving both files unchanged.
 */
using System.IO;
using System.Text.RegularExpressions;

public class StartTests
{
	[Fact]
	public void FirstRunCreatesThePlayerAndTheNextLoadsIt()
	{
		string dir = HostRun.NewDataDir();
		string first = HostRun.Run(dir, "wait 10\nshow\nquit\n");
		string id = Regex.Match(first, "player id:(\\w+)").Groups[1].Value;
		Assert.Equal(32, id.Length);
		Assert.Contains("[XGameMono, XGame]", first);
		Assert.Contains("main_fight_ui(Clone)", first);
		Assert.DoesNotContain("Exception", first);
		string prefs = File.ReadAllText(Path.Combine(dir, "playerprefs.json"));
		Assert.Contains(id, prefs);

		string second = HostRun.Run(dir, "wait 1\nquit\n");
		Assert.Contains("player id:" + id, second);
	}

	[Fact]
	public void ASaveThatCannotLoadStopsTheStartAndIsLeftAsItWas()
	{
		string dir = HostRun.NewDataDir();
		HostRun.Run(dir, "wait 1\nquit\n");
		// The player's line breaks in both stores, so both loads throw.
		string prefs = Path.Combine(dir, "playerprefs.json");
		File.WriteAllText(prefs, Regex.Replace(File.ReadAllText(prefs), "\"pp_key_player\": \"[^\"]*\"", "\"pp_key_player\": \"a|b|c\""));
		string bak = Path.Combine(dir, "save_bak", "pp_key_player.sb");
		File.WriteAllText(bak, "a|b|c");
		string before = File.ReadAllText(prefs);

		string run = HostRun.Run(dir, "wait 5\nshow\nquit\n");
		Assert.Contains("Error: XLauncher: the save could not be loaded", run);
		Assert.DoesNotContain("Exception", run);
		Assert.DoesNotContain("main_fight_ui", run);
		Assert.Equal(before, File.ReadAllText(prefs));
		Assert.Equal("a|b|c", File.ReadAllText(bak));
	}
}
