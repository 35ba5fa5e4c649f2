// Start program: does Unity's part. Builds the scenes, runs the frames and plays typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static int Main(string[] args)
	{
		// Commands come from the file named by the first argument, or else from standard input.
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		Start();
		string line;
		while (!EngineRuntime.QuitRequested && (line = input.ReadLine()) != null)
		{
			// Blank lines and lines that start with # are skipped and not echoed.
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
				continue;
			Console.WriteLine("> " + line.Trim());
			// Reading also stops once the game asks to quit, which is checked before each line.
			if (!Run(line))
				break;
		}
		if (EngineRuntime.QuitRequested)
			Console.WriteLine("Application.Quit: the game has ended.");
		return 0;
	}

	public static void Start()
	{
		// Makes number parsing and formatting use a dot decimal, e.g. "0.5" for wait and the times
		// that show prints.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Register();
		EngineRuntime.LoadScene("SplashScene");
	}

	// Runs one command; false once the program should end.
	public static bool Run(string line)
	{
		// Splits into at most three parts: "call A.B some text" gives "call", "A.B" and "some
		// text", so the argument may hold spaces.
		string[] parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		string arg = parts.Length > 1 ? parts[1] : null;
		switch (parts[0])
		{
			case "call":
				Call(arg, parts.Length > 2 ? parts[2] : null);
				break;
			case "open":
			case "close":
				// Takes the first object with that name, active or not, so open can reach hidden
				// panels.
				GameObject go = EngineRuntime.AllObjects.FirstOrDefault(o => o.name == arg);
				if (go == null)
					Console.WriteLine("no object " + arg);
				else
					go.SetActive(parts[0] == "open");
				break;
			case "tap":
				// The tap lands at the screen centre, and one frame runs to handle it.
				EngineRuntime.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));
				EngineRuntime.Step();
				break;
			case "back":
				EngineRuntime.PressKey(KeyCode.Escape);
				EngineRuntime.Step();
				break;
			case "wait":
				EngineRuntime.RunSeconds(float.Parse(arg, CultureInfo.InvariantCulture));
				break;
			case "show":
				Console.Write(Show());
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("commands: call <Component>.<Method> [arg], open <Object>, close <Object>, tap, back, wait <seconds>, show, quit");
				break;
		}
		// Also returns false when the command made the game quit.
		return !EngineRuntime.QuitRequested;
	}

	// What a button's OnClick does: the method on the scene's active component of that type.
	static void Call(string target, string arg)
	{
		// A null target becomes an empty string, which matches no type and leads to the message
		// below.
		string[] names = (target ?? "").Split('.');
		// Only components on active objects count, matched by short type name; the first one in
		// AllObjects order wins.
		Component c = EngineRuntime.AllObjects.Where(o => o.activeInHierarchy)
			.SelectMany(o => o.GetComponents<Component>()).FirstOrDefault(x => x.GetType().Name == names[0]);
		int given = arg == null ? 0 : 1;
		// With an argument, the method needs at least one parameter, and every parameter after the
		// given one must be optional; the first method that fits is used.
		MethodInfo m = c == null || names.Length < 2 ? null : c.GetType().GetMethods().FirstOrDefault(x => x.Name == names[1]
			&& x.GetParameters().Length >= given && x.GetParameters().Skip(given).All(p => p.IsOptional));
		if (m == null)
		{
			Console.WriteLine("nothing active answers " + target);
			return;
		}
		// The argument is converted to the first parameter's type, e.g. "3" for an int parameter
		// becomes 3; the other parameters take their defaults.
		object[] values = m.GetParameters().Select((p, i) => i < given ? Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue).ToArray();
		try
		{
			m.Invoke(c, values);
		}
		catch (TargetInvocationException e)
		{
			// An exception inside the called method is logged, and the command loop goes on.
			Debug.LogError(e.InnerException);
		}
	}

	// The screen as text: each active panel with its visible texts, the in-game objects, music and opened URLs.
	public static string Show()
	{
		var s = new System.Text.StringBuilder();
		s.AppendLine($"-- t={Time.time:0.00}s cash={PlayerPrefs.GetInt("TotalCash", 0)}");
		// In the main scene the canvas is the root object that carries MainMenu; otherwise the
		// splash canvas is used.
		Transform canvas = EngineRuntime.AllObjects.Select(o => o.transform).FirstOrDefault(t => t.parent == null && t.childCount > 0 && t.GetComponent<MainMenu>() != null)
			?? EngineRuntime.AllObjects.Select(o => o.transform).FirstOrDefault(t => t.name == "SplashCanvas");
		for (int i = 0; canvas != null && i < canvas.childCount; i++)
		{
			Transform panel = canvas.GetChild(i);
			// MyAdView stays active with its image disabled, so it is listed only while that image
			// is on.
			if (!panel.gameObject.activeInHierarchy || (panel.name == "MyAdView" && !panel.GetComponent<Image>().enabled))
				continue;
			s.AppendLine("[" + panel.name + "]");
			foreach (string line in Visible(panel))
				s.AppendLine("  " + line);
		}
		GameObject world = EngineRuntime.AllObjects.FirstOrDefault(o => o.name == "InGame3DObjects");
		// Run boards are left out; every other active collider in the world is listed with its
		// position.
		if (world != null && world.activeInHierarchy)
			foreach (Collider c in world.GetComponentsInChildren<Collider>().Where(c => c.gameObject.activeInHierarchy && c.GetComponent<ScoreBoard>() == null && c.GetComponent<ScoreBoardForOpponent>() == null))
				s.AppendLine($"  {c.name} at ({c.transform.position.x:0.00}, {c.transform.position.y:0.00}, {c.transform.position.z:0})");
		if (SoundManager.instance != null)
			s.AppendLine("music: " + (SoundManager.instance.musicMainMenuAudiosSource.isPlaying ? "main menu" : SoundManager.instance.musicInGameAudiosSource.isPlaying ? "in game" : "off"));
		foreach (string url in EngineRuntime.OpenedUrls)
			s.AppendLine("opened URL: " + url);
		// Cleared so that each opened URL is reported by one show only.
		EngineRuntime.OpenedUrls.Clear();
		return s.ToString();
	}

	// The visible texts and sliders under t, as "name: value".
	static IEnumerable<string> Visible(Transform t)
	{
		// Texts on t come first, then its sliders, then its active children in order, depth first.
		foreach (Text text in t.GetComponents<Text>())
			if (text.enabled && !string.IsNullOrEmpty(text.text))
				yield return text.name + ": " + text.text;
		foreach (Slider slider in t.GetComponents<Slider>())
			yield return slider.name + ": " + slider.value.ToString("0.00", CultureInfo.InvariantCulture);
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).gameObject.activeSelf)
				foreach (string line in Visible(t.GetChild(i)))
					yield return line;
	}
}
