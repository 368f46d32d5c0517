// Scene builders: Summon
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void SummonSelect() { }
	static void Summon() { }
}
