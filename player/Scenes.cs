/*
 * Lists the scenes in build order, where a name's index is its level number. Install hands that
 * list, BuildLevel as the builder and a one-script order to Host.
 */
using UnityEngine;

/// <summary>The build settings and a builder for each scene: the objects that the scripts look up, with placeholder art.</summary>
public static partial class Scenes
{
	public static readonly string[] Names =
	{
		"MainMenu", "Garage", "ShowRoom", "Country Plains", "Prime", "PaintShop", "Death Valley", "Death Valley two way",
		"Hospital", "PhotoStudio", "AvatarConfiguration", "Country Plains two way", "City Madness two way", "MotoPartsTest",
		"City Madness", "Quick Test", "Intro"
	};

	/// <summary>
	/// This is the index of "Intro" in Names, counting MainMenu as 0, so it has to move whenever
	/// that entry moves.
	/// </summary>
	public const int IntroLevel = 16;

	public static void Install()
	{
		Host.Levels = Names;
		Host.Builder = BuildLevel;
		Host.ScriptOrder = new[] { typeof(GameGUIScript) };
	}

	static void BuildLevel(int index)
	{
		switch (Names[index])
		{
			case "Intro": Intro(); break;
			case "Prime": Prime(); break;
			case "MainMenu": MainMenu(); break;
			case "AvatarConfiguration": AvatarConfiguration(); break;
			case "ShowRoom": ShowRoom(); break;
			case "Garage": Garage(); break;
			case "PaintShop": PaintShop(); break;
			case "Hospital": Hospital(); break;
			case "PhotoStudio": PhotoStudio(); break;
			case "MotoPartsTest": MotoPartsTest(); break;
			// The seven remaining names, the road scenes and Quick Test, all share the race
			// builder.
			default: Race(); break;
		}
	}
}
