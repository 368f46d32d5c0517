// Scene builders: Menus
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void Title() { }
	static void Tutorial() { }
	static void Option() { }
	static void GUITestScene() { }
}
