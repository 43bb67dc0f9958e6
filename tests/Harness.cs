using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh play session for each test: objects, time, input and static fields reset, and a new empty data folder.</summary>
public static class Game
{
	public static string DataPath;

	public static void Fresh()
	{
		DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(DataPath);
		Host.Reset(DataPath, typeof(gameManagerSingleton).Assembly, typeof(Player).Assembly);
		Scenes.Install();
	}

	/// <summary>Starts the player at Intro and waits until the main menu is up.</summary>
	public static void Boot()
	{
		Fresh();
		Player.Start(DataPath);
		Host.Wait(6);
	}

	public static void Run(params string[] commands)
	{
		foreach (string c in commands) Player.Execute(c);
	}

	public static GameObject Find(string name) { return GameObject.Find(name); }
}
