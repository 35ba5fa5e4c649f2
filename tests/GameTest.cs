using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the program on a fresh data folder, as a first launch, and plays commands through the host.
public abstract class GameTest : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	protected readonly List<string> errors = new List<string>();

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("STUB_DATA_PATH", dataPath);
		Environment.SetEnvironmentVariable("STUB_URL_MAP", "https://cdn.example=http://127.0.0.1:9");
		Environment.SetEnvironmentVariable("STUB_OFFLINE", null);
		Environment.SetEnvironmentVariable("STUB_ADS_NO_FILL", null);
		Debug.Quiet = true;
		Application.logMessageReceived += OnLog;
		Launch();
	}

	void OnLog(string message, string stack, LogType type)
	{
		if (type == LogType.Exception || (type == LogType.Error && message.Contains("Exception")))
			errors.Add(message);
	}

	// Starts the program (again) on the same data folder and waits for the main menu.
	protected void Launch()
	{
		EngineRuntime.Reset();
		PlayerPrefs.Reload();
		UnityEngine.Random.InitState(7);
		Program.Start();
		Wait(5.5f);
	}

	protected void Do(params string[] commands)
	{
		foreach (string command in commands)
			Program.Run(command);
	}

	protected void Wait(float seconds) => EngineRuntime.RunSeconds(seconds);

	protected string Show() => Program.Show();

	protected static int Cash => PlayerPrefs.GetInt("TotalCash", 0);

	protected static void SetCash(int cash) => PlayerPrefs.SetInt("TotalCash", cash);

	protected static GameObject Find(string name)
	{
		foreach (GameObject go in EngineRuntime.AllObjects)
			if (go.name == name)
				return go;
		return null;
	}

	protected static bool IsActive(string name) => Find(name).activeSelf;

	// What the action prints to standard output, where the SDK stand-ins (Facebook, leaderboards) print.
	protected static string Printed(Action action)
	{
		TextWriter console = Console.Out;
		var printed = new StringWriter();
		Console.SetOut(printed);
		try { action(); }
		finally { Console.SetOut(console); }
		return printed.ToString();
	}

	// Closes the first launch's daily bonus screen.
	protected void CloseDailyBonus() => Do("call DailyBonusManager.RemoveDailyBonusScreen");

	public void Dispose()
	{
		Application.logMessageReceived -= OnLog;
		EngineRuntime.Reset();
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
	}
}
