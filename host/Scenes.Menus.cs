// Scene builders: Menus
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	//==============================
	// タイトル・ガイド
	//==============================
	static void Title()
	{
		SceneCamera();
		GameObject canvas = Obj("Canvas");
		Txt("TitleText", canvas);
		Txt("TapText", canvas).gameObject.AddComponent<BlinkText>();
		Obj("TitleManager").AddComponent<TitleManager>();
	}

	static void Tutorial()
	{
		SceneCamera();
		GameObject canvas = Obj("Canvas");
		Img("Tutorial", canvas).gameObject.AddComponent<GUIImageResize>();
		Obj("TutorialManager").AddComponent<TutorialManager>();
		// With back false, the Back button gets no handler.
		MenuFrame(canvas, "TutorialManager", false);
		// ヘッダーとフッターは段階に応じて表示、アイコンは暗く
		foreach (GameObject go in Engine.AllObjects())
		{
			// Only the header and footer from MenuFrame pass this check: everything under the
			// canvas except the canvas and the Tutorial image.
			if (go.transform.root != canvas.transform || go.name == "Tutorial" || go == canvas) continue;
			// An object may have only one of the two components; the missing one is skipped.
			foreach (Graphic g in new Graphic[] { go.GetComponent<Image>(), go.GetComponent<Text>() })
			{
				if (g == null) continue;
				g.enabled = false;
				// Footer buttons and their F_ icons and labels are dimmed as well as hidden.
				if (go.name.EndsWith("Button") || go.name.StartsWith("F_")) g.color = Color.gray;
			}
		}
	}

	//==============================
	// オプション
	//==============================
	static void Option()
	{
		SceneCamera();
		GameObject canvas = Obj("Canvas");
		OptionManager om = Obj("OptionManager").AddComponent<OptionManager>();
		om.OptionBannerPrefab = Prefab("OptionBanner", b =>
		{
			b.AddComponent<OptionBanner>();
			GameObject button = Img("OptionButton", b, "Image/Option/banner_base").gameObject;
			OnClick(button, b, "OptionBanner", "PushOptionBanner");
			Img("OptionImage", button);
			Txt("OptionText", button);
		});
		om.Banner0Sprite = Resources.Load<Sprite>("Image/Option/banner_profile");
		om.Banner1Sprite = Resources.Load<Sprite>("Image/Option/banner_credit");
		MenuFrame(canvas, "OptionManager");
		// Nine buttons, GameButton0 to GameButton8, each with its own index and a sprite from
		// game0 to game8.
		for (int i = 0; i < 9; i++)
		{
			GameObject game = Img("GameButton" + i, canvas, "Image/Option/game" + i).gameObject;
			game.AddComponent<OptionGameLinkButton>().otherButtonLinkNumber = i;
			OnClick(game, game, "OptionGameLinkButton", "PushOtherGameButton");
		}
		Img("ProfileImage", canvas);
		Txt("ProfileText", canvas);
		Txt("CreditText", canvas);
		// Targeted by name, which is looked up when the button is pressed.
		OnClick(Img("NameChangeButton", canvas, "Image/Option/edit").gameObject, "OptionManager", "OptionManager", "PushNameChangeButton");
		GameObject language = Img("LanguageButton", canvas).gameObject;
		OnClick(language, "OptionManager", "OptionManager", "PushLanguageChangeButton");
		Img("LanguageImage", language, "Image/Option/language");
		Txt("LanguageText", language);
		GameObject privacy = Img("PrivacyButton", canvas).gameObject;
		OnClick(privacy, "OptionManager", "OptionManager", "PushPrivacyButton");
		Txt("PrivacyText", privacy, "Privacy Policy");
	}

	//==============================
	// モデル確認
	//==============================
	static void GUITestScene()
	{
		SceneCamera();
		string[] clips = { "idle", "walk", "attack", "guard_start", "guard", "guard_end", "wound", "deth" };
		// Three models, each given the same clip list.
		foreach (string v in new[] { "a", "b", "c" }) Obj("tortoise_" + v + "_PF").AddComponent<Animation>().clips.AddRange(clips);
		Obj("GUITest").AddComponent<GUITest>();
	}
}
