// Scene builders: Battle
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void Battle() { }
	static void RegisterModels() { }
}
