// The short host that does the engine's part (no Unity here): it opens the boot scene with the
// game's launcher, steps frames at a fixed simulated step and reads typed commands from stdin.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
	/// <summary>
	/// Every command advances the simulation by this fixed step, independent of real time.
	/// </summary>
	const float Step = 1f / 60f; // the launcher's frame rate

	static int Main(string[] args)
	{
		bool gm = false, sdk = false, fps = false;
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				// Consumes the following argument as the data directory, so --data must be
				// followed by one.
				case "--data": Engine.dataPath = args[++i]; break;
				case "--gm": gm = true; break;
				case "--sdk": sdk = true; break;
				case "--fps": fps = true; break;
				// Any other argument prints the usage and exits with code 2 before a scene is
				// loaded.
				default:
					Console.Error.WriteLine("usage: host [--data DIR] [--gm] [--sdk] [--fps]");
					return 2;
			}
		}

		// The boot scene's launcher gets the options as the inspector would give them, before its Start.
		SceneManager.sceneLoaded += (scene, mode) =>
		{
			// The handler stays subscribed, so every later scene load also sets the options on
			// each launcher present then.
			foreach (var l in UnityEngine.Object.FindObjectsOfType<XLauncher>())
			{
				l.isGM = gm;
				l.isEnableSdk = sdk;
				l.isShowFps = fps;
			}
		};
		SceneManager.LoadScene("Boot");
		Engine.Step(Step);

		string line;
		// Runs until stdin ends; the end of input quits with 0, as quit does.
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines starting with # are skipped without being echoed.
			if (line.Length == 0 || line.StartsWith("#")) continue;
			// Splits at the first space: "axis 0.5 -1" gives cmd "axis" and arg "0.5 -1".
			int sp = line.IndexOf(' ');
			string cmd = sp < 0 ? line : line.Substring(0, sp);
			string arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
			Console.WriteLine("> " + line);
			switch (cmd)
			{
				// Invariant culture makes "0.5" parse in any locale; nothing here catches a
				// malformed number.
				case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				case "click": Click(arg); break;
				// The key name matches case-insensitively, so "key space" gives KeyCode.Space;
				// click, key, type and axis each step one frame after acting.
				case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); Engine.Step(Step); break;
				case "type": EventSystem.Type(arg); Engine.Step(Step); break;
				case "axis": Axis(arg); break;
				case "show": Show(); break;
				case "quit": Application.Quit(); return 0;
				default: Console.WriteLine("unknown command: " + cmd + " (wait, click, key, type, axis, show, quit)"); break;
			}
		}
		Application.Quit();
		return 0;
	}

	static void Wait(float seconds)
	{
		// Steps until the summed time reaches seconds: 0.5 gives about 30 frames, possibly one
		// more from float rounding in t.
		for (float t = 0; t < seconds; t += Step) Engine.Step(Step);
	}

	static void Click(string name)
	{
		// Only the first active object with exactly this name is clicked; inactive objects are
		// never matched.
		var go = Engine.AllObjects().FirstOrDefault(o => o.activeInHierarchy && o.name == name);
		if (go == null)
		{
			Console.WriteLine("no active object named " + name);
			return;
		}
		EventSystem.Click(go);
		Engine.Step(Step);
	}

	static void Axis(string arg)
	{
		// Needs two numbers separated by spaces, x then y, set on every joystick found.
		var xy = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float x = float.Parse(xy[0], CultureInfo.InvariantCulture), y = float.Parse(xy[1], CultureInfo.InvariantCulture);
		foreach (var j in UnityEngine.Object.FindObjectsOfType<ETCJoystick>())
		{
			j.axisX.axisValue = x;
			j.axisY.axisValue = y;
		}
		Engine.Step(Step);
	}

	// The renderer's stand-in: every active object, its position and components, and UI texts.
	static void Show()
	{
		var sb = new StringBuilder();
		foreach (var go in Engine.AllObjects().Where(o => o.activeInHierarchy && o.transform.parent == null))
			Show(go.transform, 0, sb);
		Console.Write(sb.ToString());
	}

	static void Show(Transform t, int depth, StringBuilder sb)
	{
		// An inactive child hides its whole subtree.
		if (!t.gameObject.activeInHierarchy) return;
		var p = t.position;
		sb.Append(' ', depth * 2).Append(t.name)
			.Append(string.Format(CultureInfo.InvariantCulture, " @ ({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z));
		var comps = t.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name).ToArray();
		if (comps.Length > 0) sb.Append(" [").Append(string.Join(", ", comps)).Append(']');
		var text = t.GetComponent<Text>();
		// Newlines are escaped so each object stays on one output line.
		if (text != null && !string.IsNullOrEmpty(text.text)) sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
		var audio = t.GetComponent<AudioSource>();
		// Audio prints as "<clip 1.5/3s not playing muted>", with the last two parts only when
		// they apply.
		if (audio != null && audio.clip != null)
			sb.Append(string.Format(CultureInfo.InvariantCulture, " <{0} {1:0.##}/{2:0.##}s{3}{4}>", audio.clip.name, audio.time, audio.clip.length,
				audio.isPlaying ? "" : " not playing", audio.mute || audio.volume == 0 ? " muted" : ""));
		sb.Append('\n');
		for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1, sb);
	}
}
