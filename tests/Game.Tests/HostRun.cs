using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the host as its user does: typed commands on stdin, a data folder, the output read back.
static class HostRun
{
	public static string NewDataDir()
	{
		string dir = Path.Combine(Path.GetTempPath(), "tdgame-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	public static string Run(string dataDir, string commands, string options = "")
	{
		string host = Path.Combine(AppContext.BaseDirectory, "Host.dll");
		var psi = new ProcessStartInfo("dotnet", $"\"{host}\" --data \"{dataDir}\" {options}")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			WorkingDirectory = AppContext.BaseDirectory,
		};
		using var p = Process.Start(psi);
		var err = p.StandardError.ReadToEndAsync();
		p.StandardInput.Write(commands);
		p.StandardInput.Close();
		string output = p.StandardOutput.ReadToEnd();
		p.WaitForExit();
		return output + err.Result;
	}
}

// Plays the engine's part in-process: a fresh engine on a data folder, frames stepped, clicks delivered.
static class EngineRun
{
	public static void NewEngine(string dataDir = null)
	{
		Engine.Reset();
		Engine.dataPath = dataDir ?? HostRun.NewDataDir();
		XSave.instance.GetKeyAndValueS().Clear(); // the save's cache lives as long as the process
	}

	public static void Step(float seconds, float step = 1f / 30f)
	{
		for (float t = 0; t < seconds; t += step) Engine.Step(step);
	}

	public static void Click(string name)
	{
		EventSystem.Click(Engine.AllObjects().First(o => o.activeInHierarchy && o.name == name));
		Step(0.5f);
	}
}
