// Unity's scene files, written as code: each builder creates only the objects that the scene's scripts find by
// name, with their components, prefabs and inspector values. The kit below is shared by the builders.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Keys are the names passed to Engine.LoadScene. RegisterModels runs last and fills the prefab
	/// fields that Battle reads.
	/// </summary>
	public static void Register()
	{
		Engine.sceneBuilders["title"] = Title;
		Engine.sceneBuilders["tutorial"] = Tutorial;
		Engine.sceneBuilders["battle_select"] = BattleSelect;
		Engine.sceneBuilders["main"] = DeckMain;
		Engine.sceneBuilders["summon_select"] = SummonSelect;
		Engine.sceneBuilders["summon"] = Summon;
		Engine.sceneBuilders["option"] = Option;
		Engine.sceneBuilders["battle"] = Battle;
		Engine.sceneBuilders["GUITest"] = GUITestScene;
		RegisterModels();
	}

	//==============================
	// 部品
	//==============================
	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		// With worldPositionStays false, x and y are taken relative to the parent.
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}
	public static Text Txt(string name, GameObject parent, string text = "")
	{
		Text t = Obj(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}
	public static Image Img(string name, GameObject parent, string sprite = null)
	{
		Image i = Obj(name, parent).AddComponent<Image>();
		// A null path leaves the Image without a sprite.
		if (sprite != null) i.sprite = Resources.Load<Sprite>(sprite);
		return i;
	}
	// インスペクターの OnClick：target はオブジェクト（プレハブ内なら複製で付け替え）か、押した時に探す名前
	public static Button OnClick(GameObject go, object target, string component, string method, int? arg = null)
	{
		Button b = go.AddComponent<Button>();
		// A GameObject target fills target and a string fills targetName. Any other object leaves
		// both null.
		b.target = target as GameObject;
		b.targetName = target as string;
		b.component = component;
		b.method = method;
		// hasArgument tells "no argument" apart from an argument of 0.
		b.hasArgument = arg.HasValue;
		b.argument = arg ?? 0;
		return b;
	}
	public static GameObject Prefab(string name, Action<GameObject> build) { return Engine.CreatePrefab(name, build); }
	public static GameObject SceneCamera(string name = "Main Camera")
	{
		GameObject cam = Obj(name);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<ScreenShot>();
		return cam;
	}

	// メニュー画面の共通ヘッダーとフッター
	static readonly string[] FooterNames = { "Home", "Battle", "Deck", "Summon", "Option", "Back", "Replay" };
	public static void MenuFrame(GameObject canvas, string manager, bool back = true)
	{
		GameObject header = Img("BunnerHeader", canvas).gameObject;
		Img("IndexIcon", header);
		Txt("IndexText", header);
		Txt("InfoText", header);
		GameObject footer = Img("BunnerFooter", canvas).gameObject;
		Img("InfoCardImage", footer);
		Txt("InfoCardData", footer);
		Img("InfoJewelImage", footer);
		Txt("InfoJewelData", footer).gameObject.AddComponent<CountUp>();
		for (int i = 0; i < FooterNames.Length; i++)
		{
			GameObject button = Img(FooterNames[i] + "Button", footer).gameObject;
			Img("F_" + FooterNames[i] + "Image", button);
			Txt("F_" + FooterNames[i] + "Text", button);
			// FooterNames order matters: indexes 0 to 4 pass their index to PushMenuButton, 5 is
			// Back, and 6 (Replay) gets no handler.
			if (i < 5) OnClick(button, button, "MenuButton", "PushMenuButton", i).gameObject.AddComponent<MenuButton>();
			else if (i == 5 && back) OnClick(button, manager, manager, "PushBackButton");
		}
		// The manager must already exist. If it isn't found, no FooterManager is added.
		GameObject.Find(manager)?.AddComponent<FooterManager>();
	}
}
