using UnityEngine;

public static partial class Scenes
{
	static void Intro() { }
	static void Prime() { }
	static void MainMenu() { }
	static void AvatarConfiguration() { }
}
