using UnityEngine;

public static partial class Scenes
{
	/// <summary>The motorcycle prefabs of gameManagerSingleton.motorcycleList, built once.</summary>
	public static GameObject[] Motorcycles() { return new GameObject[0]; }
}
