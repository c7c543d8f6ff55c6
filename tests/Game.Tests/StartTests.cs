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
}
