using UnityEngine;

public static partial class Scenes
{
	static void Garage() { }
	static void PaintShop() { }
}
