using System;
using System.Collections.Generic;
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
		try
		{
			switch (w[0])
			{
				case "wait": Host.Wait(Number(w[1])); break;
				case "frames": Host.Frames(int.Parse(w[1])); break;
				case "click": Click(w[1], w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null); break;
				case "load":
					{
						int level = Scene(rest);
						if (level < 0) Console.WriteLine("No scene named " + rest);
						else { Host.LoadLevel(level); Host.Frame(); }
						break;
					}
				case "key":
					Host.PressKey(w[1]);
					Host.Frame();
					Host.ReleaseKeys(new[] { w[1].ToLowerInvariant() });
					Host.Frame();
					break;
				case "tilt": Host.SetTilt(new Vector3(Number(w[1]), w.Length > 2 ? Number(w[2]) : 0, w.Length > 3 ? Number(w[3]) : -1)); break;
				case "touch": Host.SetTouches(int.Parse(w[1])); break;
				case "slider": { float v = Number(w[2]); Slider s = Named(w[1])?.GetComponent<Slider>(); if (s != null) s.value = v; break; }
				case "toggle": { Toggle t = Named(w[1])?.GetComponent<Toggle>(); if (t != null) t.isOn = w[2] == "on"; break; }
				case "gui": Host.ClickGui(rest); Host.Frame(); break;
				case "mouse": Host.SetMouse(Number(w[1]), Number(w[2]), w.Length > 3 ? w[3] == "down" : (bool?)null); break;
				case "trigger":
					{
						if (!new[] { "enter", "stay", "exit" }.Contains(w[3])) throw new FormatException();
						GameObject a = Named(w[1]), b = Named(w[2]);
						if (a != null && b != null) Host.Trigger(a, b, w[3]);
						break;
					}
				case "collide": { GameObject a = Named(w[1]), b = Named(w[2]); if (a != null && b != null) Host.Collide(a, b); break; }
				case "show": Console.WriteLine(Show()); break;
				case "quit": Application.Quit(); break;
				default: Console.WriteLine("Unknown command: " + w[0]); break;
			}
		}
		catch (Exception e) when (e is FormatException || e is OverflowException || e is IndexOutOfRangeException)
		{
			Console.WriteLine("Malformed command: " + line.Trim());
		}
	}

	/// <summary>A press of the active, interactable button that is wired to METHOD on the named object (with that argument, if given).</summary>
	static void Click(string name, string method, string arg)
	{
		GameObject named = Named(name);
		if (named == null) return;
		foreach (var (b, i) in Pressable())
			if (b.onClick.GetPersistentTarget(i).name == named.name && b.onClick.GetPersistentMethodName(i) == method
				&& (arg == null || Argument(b, i) == arg))
			{
				b.onClick.Invoke();
				return;
			}
		Console.WriteLine("No button sends " + method + " to " + name);
	}

	/// <summary>Each wired call of the buttons that a press reaches: active, interactable, on enabled canvases and not covered.</summary>
	static IEnumerable<(Button, int)> Pressable()
	{
		foreach (GameObject go in Host.AllObjects())
		{
			Button b = go.GetComponent<Button>();
			if (b != null && b.interactable && Visible(b) && !Covered(b))
				for (int i = 0; i < b.onClick.GetPersistentEventCount(); i++)
					if (b.onClick.GetPersistentTarget(i) != null) yield return (b, i);
		}
	}

	/// <summary>An active button laid on another (a padlock on a locked track) takes its presses.</summary>
	static bool Covered(Button b) { return b.GetComponentsInChildren<Button>().Any(c => c != b && Visible(c)); }

	static string Argument(Button b, int i) { return Convert.ToString(b.onClick.GetPersistentArgument(i), CultureInfo.InvariantCulture); }

	static int Scene(string name) { return Math.Max(Array.IndexOf(Host.Levels, name), Array.IndexOf(Host.Levels, name.Replace('_', ' '))); }

	/// <summary>The scene's name, every visible text (active, enabled, on enabled canvases), then the click command of each button that a press reaches.</summary>
	public static string Show()
	{
		string s = "Scene: " + Application.loadedLevelName;
		foreach (GameObject go in Host.AllObjects())
		{
			Text t = go.GetComponent<Text>();
			if (t != null && Visible(t)) s += "\n" + go.name + ": " + t.text;
		}
		foreach (var (b, i) in Pressable())
			s += ("\nButton " + b.name + ": click " + b.onClick.GetPersistentTarget(i).name.Replace(' ', '_') + " " + b.onClick.GetPersistentMethodName(i) + " " + Argument(b, i)).TrimEnd();
		return s;
	}

	static bool Visible(Behaviour t)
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
}
