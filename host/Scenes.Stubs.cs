using UnityEngine;
public static partial class Scenes
{
	static void Title() { }
	static void Tutorial() { }
	static void BattleSelect() { }
	static void DeckMain() { }
	static void SummonSelect() { }
	static void Summon() { }
	static void Option() { }
	static void Battle() { }
	static void GUITestScene() { }
	static void RegisterModels() { }
}
