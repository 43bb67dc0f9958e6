using UnityEngine;

public static partial class Scenes
{
	static void PhotoStudio() { }
	static void MotoPartsTest() { }
}
