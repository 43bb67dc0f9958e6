using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The host program: starts the game at Intro and runs the commands read from standard input.</summary>
public static class Player
{
	public static void Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Start(Path.Combine(Directory.GetCurrentDirectory(), "savedata"));
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
			Execute(line);
	}

	/// <summary>Sets up the build settings and the data folder, then loads Intro.</summary>
	public static void Start(string dataPath)
	{
		Directory.CreateDirectory(dataPath);
		Host.DataPath = dataPath;
		Scenes.Install();
		Host.LoadNow(Scenes.IntroLevel);
	}

	public static void Execute(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return;
		string rest = string.Join(" ", w.Skip(1));
		switch (w[0])
		{
			case "wait": Host.Wait(Number(w[1])); break;
			case "frames": Host.Frames(int.Parse(w[1])); break;
			case "click": Named(w[1])?.SendMessage(w[2], w.Length > 3 ? Arg(string.Join(" ", w.Skip(3))) : null, SendMessageOptions.RequireReceiver); break;
			case "key":
				Host.PressKey(w[1]);
				Host.Frame();
				Host.ReleaseKeys(new[] { w[1].ToLowerInvariant() });
				Host.Frame();
				break;
			case "tilt": Host.SetTilt(new Vector3(Number(w[1]), w.Length > 2 ? Number(w[2]) : 0, w.Length > 3 ? Number(w[3]) : -1)); break;
			case "touch": Host.SetTouches(int.Parse(w[1])); break;
			case "slider": Named(w[1])?.GetComponent<Slider>().value = Number(w[2]); break;
			case "toggle": Named(w[1])?.GetComponent<Toggle>().isOn = w[2] == "on"; break;
			case "gui": Host.ClickGui(rest); Host.Frame(); break;
			case "mouse": Host.SetMouse(Number(w[1]), Number(w[2]), w.Length > 3 ? w[3] == "down" : (bool?)null); break;
			case "trigger": Host.Trigger(Named(w[1]), Named(w[2]), w[3]); break;
			case "collide": Host.Collide(Named(w[1]), Named(w[2])); break;
			case "show": Console.WriteLine(Show()); break;
			case "quit": Application.Quit(); break;
			default: Console.WriteLine("Unknown command: " + w[0]); break;
		}
	}

	/// <summary>The scene's name, then every visible text (active, enabled, on enabled canvases).</summary>
	public static string Show()
	{
		string s = "Scene: " + Application.loadedLevelName;
		foreach (GameObject go in Host.AllObjects())
		{
			Text t = go.GetComponent<Text>();
			if (t != null && Visible(t)) s += "\n" + go.name + ": " + t.text;
		}
		return s;
	}

	static bool Visible(Text t)
	{
		if (!t.isActiveAndEnabled) return false;
		for (Transform p = t.transform; p != null; p = p.parent)
		{
			Canvas c = p.GetComponent<Canvas>();
			if (c != null && !c.enabled) return false;
		}
		return true;
	}

	/// <summary>The active object of that name (a name with spaces is written with underscores where it has none).</summary>
	public static GameObject Named(string name)
	{
		GameObject go = GameObject.Find(name) ?? GameObject.Find(name.Replace('_', ' '));
		if (go == null) Console.WriteLine("No active object named " + name);
		return go;
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static object Arg(string s)
	{
		if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
		if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
		return s;
	}
}
