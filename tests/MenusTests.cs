// Menus: title, guide, footer, options, screenshot, model viewer, image effects
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("World")]
public class MenusTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance per test and calls Dispose after each one, so every test ends
	/// with the language set back to non-English.
	/// </summary>
	public void Dispose() { English(false); }
	static PlayerData Pd { get { return World.Player; } }
	/// <summary>
	/// The language setting only flips, so it is flipped just when it differs from the wanted
	/// state; calling English(true) twice leaves it English.
	/// </summary>
	static void English(bool on) { if (Pd.IsLanguageEnglish() != on) Pd.FlipLanguageSetting(); }
	static Color Col(string name) { return World.Find<Image>(name).color; }
	/// <summary>
	/// Returns false when the object has no Behaviour component, instead of failing on null.
	/// </summary>
	static bool Shown(string name) { return World.Find<Behaviour>(name) is Behaviour b && b.enabled; }
	/// <summary>
	/// Steps one frame at a time until the scene name changes and returns the number of frames
	/// stepped; the 300 cap ends the loop if no change comes, and the caller's range check then
	/// fails.
	/// </summary>
	static int FramesUntilSceneChange()
	{
		string scene = Engine.sceneName;
		int frames = 0;
		while (Engine.sceneName == scene && frames < 300) { GameHost.Step(1); frames++; }
		return frames;
	}
	/// <summary>
	/// Console output is redirected into a StringWriter while act runs, so lines the game prints
	/// can be checked; finally puts the old writer back even if act throws.
	/// </summary>
	static string Captured(Action act)
	{
		TextWriter old = Console.Out;
		StringWriter sw = new StringWriter();
		Console.SetOut(sw);
		try { act(); } finally { Console.SetOut(old); }
		return sw.ToString();
	}

	[Fact]
	public void TitleTapOpensGuideAfterTwoSeconds()
	{
		English(true);
		Pd.SetTutorialData(0);
		World.Load("title");
		Assert.EndsWith("CARD BATTLE", World.Text("TitleText"));
		Assert.Equal("TAP TO START", World.Text("TapText"));
		GameHost.Click();
		// Two seconds is taken as about 120 stepped frames, with one frame of slack either way.
		Assert.InRange(FramesUntilSceneChange(), 119, 121);
		Assert.Equal("tutorial", Engine.sceneName);
	}

	[Fact]
	public void TitleBranchesByStepAndLanguage()
	{
		English(false);
		// Steps 1 and 4 lead back to the tutorial, while steps 2 and 6 lead to battle_select.
		foreach ((int step, string scene) in new[] { (1, "tutorial"), (2, "battle_select"), (4, "tutorial"), (6, "battle_select") })
		{
			Pd.SetTutorialData(step);
			World.Load("title");
			Assert.Equal("画面をタップしてください", World.Text("TapText"));
			GameHost.Click();
			GameHost.Wait(1);
			GameHost.Click();
			// The 59–61 frame window is counted from the second click.
			Assert.InRange(FramesUntilSceneChange(), 59, 61);
			Assert.Equal(scene, Engine.sceneName);
		}
	}

	[Fact]
	public void GuideStepZeroTapThenFooterLights()
	{
		English(false);
		Pd.SetTutorialData(0);
		World.Load("tutorial");
		// The sprite name holds the step number; the Japanese image has no suffix and the English
		// one ends in "_en" (see the next test).
		Assert.Equal("Image/tutorial/tutorial0", World.Find<Image>("Tutorial").overrideSprite.name);
		Assert.False(Shown("BunnerFooter"));
		GameHost.Click();
		// The click made before this wait does not advance the step; only the click after 3.1
		// seconds moves it to 1 and brings up the footer.
		GameHost.Wait(3.1f);
		GameHost.Step(1);
		Assert.Equal(0, Pd.GetTutorialData());
		GameHost.Click();
		GameHost.Step(1);
		Assert.Equal(1, Pd.GetTutorialData());
		Assert.Equal("Image/tutorial/tutorial1", World.Find<Image>("Tutorial").overrideSprite.name);
		Assert.True(Shown("BunnerFooter") && Shown("F_BattleText"));
		// The footer icon for the current guide step is green and the others are gray.
		Assert.Equal(Color.green, Col("BattleButton"));
		Assert.Equal(Color.gray, Col("HomeButton"));
		Assert.Equal("ガイド", World.Text("IndexText"));
	}

	[Fact]
	public void GuideStepsLightTheirIconsAndStepTwoTapStartsBattle()
	{
		English(true);
		foreach ((int step, string lit) in new[] { (3, "SummonButton"), (4, "DeckButton"), (5, "DeckButton") })
		{
			Pd.SetTutorialData(step);
			World.Load("tutorial");
			Assert.Equal("Image/tutorial/tutorial" + step + "_en", World.Find<Image>("Tutorial").overrideSprite.name);
			Assert.Equal(Color.green, Col(lit));
			Assert.Equal(Color.gray, Col("BattleButton"));
		}
		Pd.SetTutorialData(9);
		World.Load("tutorial");
		// Step 9 shows image 6; at that step Home and Option turn white while Back stays gray.
		Assert.Equal("Image/tutorial/tutorial6_en", World.Find<Image>("Tutorial").overrideSprite.name);
		Assert.Equal(Color.white, Col("HomeButton"));
		Assert.Equal(Color.white, Col("OptionButton"));
		Assert.Equal(Color.gray, Col("BackButton"));
		Pd.SetTutorialData(2);
		World.Load("tutorial");
		Assert.False(Shown("BunnerFooter"));
		GameHost.Wait(3.1f);
		// At step 2 a click after the wait goes straight to battle and leaves the step at 2.
		GameHost.Click();
		Assert.Equal("battle", Engine.sceneName);
		Assert.Equal(2, Pd.GetTutorialData());
	}

	[Fact]
	public void FooterMenuChangesScenesAndShowsModeSign()
	{
		English(true);
		Pd.SetTutorialData(1);
		// A saved summon replay makes ReplayButton cyan.
		Pd.SetReplaySummon();
		World.Load("option");
		Assert.Equal("GUIDE", World.Text("F_HomeText"));
		Assert.Equal("BACK", World.Text("F_BackText"));
		Assert.Equal(Color.gray, Col("BackButton"));
		Assert.Equal(Color.cyan, Col("ReplayButton"));
		GameHost.Tap("OptionBanner1");
		// Back only turns white once a banner is open.
		Assert.Equal(Color.white, Col("BackButton"));
		GameHost.Tap("OptionButton");
		Assert.Equal("option", Engine.sceneName);
		Assert.NotNull(GameObject.Find("OptionBanner0"));
		Assert.False(Shown("CreditText"));
		GameHost.Tap("HomeButton");
		Assert.Equal("tutorial", Engine.sceneName);
		GameHost.Step(1);
		// Tapping Home while already in the tutorial stays in the tutorial.
		GameHost.Tap("HomeButton");
		Assert.Equal("tutorial", Engine.sceneName);
		GameHost.Tap("OptionButton");
		Assert.Equal("option", Engine.sceneName);
		English(false);
		World.Load("option");
		Assert.Equal("ガイド", World.Text("F_HomeText"));
		Assert.Equal("リプレイ", World.Text("F_ReplayText"));
	}

	[Fact]
	public void OptionsProfileNameLanguageCreditsAndLinks()
	{
		string oldName = Pd.GetPlayerName();
		English(false);
		// Adding a win and a draw keeps the game total above zero for the rate below.
		Pd.AddWinNum();
		Pd.AddDrawNum();
		int w = Pd.GetWinNum(), l = Pd.GetLoseNum(), d = Pd.GetDrawNum();
		World.Load("option");
		GameHost.Tap("OptionBanner0");
		Assert.Null(GameObject.Find("OptionBanner0"));
		// The win rate is a truncated percentage: for example, 3 wins, 1 loss and 1 draw give
		// (int)(300 / 5) = 60.
		Assert.Contains(w + " 勝 " + l + " 敗 " + d + " 分   勝率 " + (int)(w * 100f / (w + l + d)) + " %", World.Text("ProfileText"));
		GameHost.Tap("NameChangeButton");
		GameHost.TypeText("ABCDEFGHIJKLMN");
		// The name is cut to 10 characters, so 14 typed letters leave "ABCDEFGHIJ".
		Assert.Equal("ABCDEFGHIJ", Pd.GetPlayerName());
		Assert.Contains("ABCDEFGHIJ\n", World.Text("ProfileText"));
		GameHost.Tap("LanguageButton");
		Assert.True(Pd.IsLanguageEnglish());
		Assert.Equal("EN", World.Text("LanguageText"));
		Assert.Equal("OPTION", World.Text("IndexText"));
		Assert.Contains("Online Battle :", World.Text("ProfileText"));
		// The link tap is checked through the "open url:" line it writes to the console.
		Assert.Contains("open url: https://games.example/privacypolicy", Captured(() => GameHost.Tap("PrivacyButton")));
		GameHost.Tap("BackButton");
		Assert.False(Shown("ProfileText") || Shown("PrivacyButton"));
		Assert.Equal("Credit", World.Find<Transform>("OptionBanner1").FindChild("OptionButton/OptionText").GetComponent<Text>().text);
		Assert.Contains("id=jaltavio.k.sens", Captured(() => GameHost.Tap("GameButton8")));
		GameHost.Tap("OptionBanner1");
		Assert.StartsWith("Taro Yamada", World.Text("CreditText"));
		Assert.False(Shown("GameButton0"));
		// Puts the old name back because the save is shared by every test.
		Pd.SavePlayerName(oldName);
	}

	[Fact]
	public void OptionsShortNameKeptAndBackIdleInSelect()
	{
		English(true);
		string oldName = Pd.GetPlayerName();
		World.Load("option");
		GameHost.Tap("BackButton");
		// Back with no banner open does nothing, and the banner list stays.
		GameHost.Step(1);
		Assert.NotNull(GameObject.Find("OptionBanner1"));
		Assert.False(Shown("ProfileText"));
		GameHost.Tap("OptionBanner0");
		GameHost.Tap("NameChangeButton");
		GameHost.TypeText("Bo");
		// A name under the limit is kept as typed.
		Assert.Equal("Bo", Pd.GetPlayerName());
		Assert.StartsWith("Player name :\nBo\n", World.Text("ProfileText"));
		Pd.SavePlayerName(oldName);
	}

	[Fact]
	public void ScreenshotOnF12WritesScreenText()
	{
		World.Load("option");
		string old = Directory.GetCurrentDirectory();
		string dir = Directory.CreateTempSubdirectory("shot").FullName;
		// F12 writes ScreenShot.png into the current directory, so the test points it at a temp
		// folder and restores and deletes that folder in finally.
		Directory.SetCurrentDirectory(dir);
		try
		{
			GameHost.Key("F12");
			string shot = File.ReadAllText(Path.Combine(dir, "ScreenShot.png"));
			Assert.StartsWith("scene: option", shot);
			Assert.Contains("InfoJewelData: ", shot);
		}
		finally { Directory.SetCurrentDirectory(old); Directory.Delete(dir, true); }
	}

	[Fact]
	public void ModelViewerSwitchesVariantsAndAnimations()
	{
		World.Load("GUITest");
		Animation[] anims = { World.Find<Animation>("tortoise_a_PF"), World.Find<Animation>("tortoise_b_PF"), World.Find<Animation>("tortoise_c_PF") };
		Assert.Equal("idle", anims[0].playing);
		Assert.Contains("[deth]", GUI.labels);
		GameHost.Gui("02");
		// Only the chosen variant has x scale 1; the other two have scale 0.
		Assert.Equal(new[] { 0f, 1f, 0f }, Array.ConvertAll(anims, a => a.transform.localScale.x));
		foreach (string clip in new[] { "walk", "guard_start", "deth" })
		{
			GameHost.Gui(clip);
			// Each animation button sets the clip on all three variants.
			Assert.All(anims, a => Assert.Equal(clip, a.playing));
		}
		GameHost.Gui("03");
		Assert.Equal(new[] { 0f, 0f, 1f }, Array.ConvertAll(anims, a => a.transform.localScale.x));
	}

	/// <summary>
	/// Attaches effect T to a new camera and steps one frame, expecting exactly one blit using the
	/// named shader. It then destroys the camera and steps again so the effect stops blitting in
	/// later frames.
	/// </summary>
	static Material Render<T>(string shader, Action<T> set = null) where T : ImageEffectBase
	{
		GameObject cam = new GameObject("EffectCamera");
		cam.AddComponent<Camera>();
		T effect = cam.AddComponent<T>();
		effect.shader = Shader.Find(shader);
		set?.Invoke(effect);
		int blits = Graphics.blitCount;
		GameHost.Step(1);
		Assert.Equal(blits + 1, Graphics.blitCount);
		Material mat = Graphics.lastMaterial;
		Assert.Equal(shader, mat.shader.name);
		UnityEngine.Object.Destroy(cam);
		GameHost.Step(1);
		return mat;
	}

	[Fact]
	public void ImageEffectsSetMaterialAndBlit()
	{
		World.Load("option");
		// Sepia sets no material values.
		Assert.Empty(Render<SepiaToneEffect>("Hidden/Sepiatone Effect").values);
		Material twirl = Render<TwirlEffect>("Hidden/Twirt Effect Shader", t => t.angle = 90);
		// The 90° angle is stored in radians: 90·π/180 = π/2, compared to 4 decimal places.
		Assert.Equal(Mathf.PI / 2, twirl.GetFloat("_Angle"), 4);
		// Center (0.5, 0.5) and radius 0.3 are packed into one Vector4.
		Assert.Equal(new Vector4(0.5f, 0.5f, 0.3f, 0.3f), twirl.values["_CenterRadius"]);
		Material vortex = Render<VortexEffect>("Hidden/Twist Effect", v => v.center = new Vector2(0.25f, 0.75f));
		// Vortex keeps its default 50° angle, about 0.8727 rad, while the new center replaces the
		// first two components.
		Assert.Equal(50 * Mathf.PI / 180, vortex.GetFloat("_Angle"), 4);
		Assert.Equal(new Vector4(0.25f, 0.75f, 0.4f, 0.4f), vortex.values["_CenterRadius"]);
	}
}
