// The host's frame loop and commands: it boots the persistent objects, loads scenes through the builders in
// Scenes, feeds input and prints the screen as text.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class GameHost
{
	/// <summary>
	/// When true, Step sleeps to hold 60 frames per second of wall time; when false, frames run as
	/// fast as they can.
	/// </summary>
	public static bool realTime;
	static Stopwatch clock = Stopwatch.StartNew();
	static long framesRun;

	// 常駐オブジェクトを作り、最初のシーンを読み込む
	public static void Boot(string scene)
	{
		Scenes.Register();
		Engine.screenText = Show;
		// PlayerData is made before CardData so its Awake has loaded the decks before CardData
		// reads them.
		new GameObject("PlayerData").AddComponent<PlayerData>();
		Engine.Batch(() =>
		{
			CardData cd = new GameObject("CardData").AddComponent<CardData>();
			cd.charDataCsv = Resources.Load<TextAsset>("CardData");
			return cd;
		});
		new GameObject("AudioManager").AddComponent<AudioManager>();
		// バトルはバトル選択から入る（常駐の NetworkManager をそこで作る）
		if (scene == "battle") { Engine.LoadScene("battle_select"); Engine.EndOfFrame(); Engine.Step(); }
		Engine.LoadScene(scene);
		Engine.EndOfFrame();
	}

	public static void Step(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			Engine.Step();
			framesRun++;
			if (realTime)
			{
				// Frame n is due n*1000/60 ms after start: frame 120 is due at 2000 ms, so at 1990
				// ms it sleeps 10 ms. When more than 500 ms behind, the count is reset to the
				// clock instead of running the missed frames back to back.
				long due = framesRun * 1000 / 60 - clock.ElapsedMilliseconds;
				if (due > 0) Thread.Sleep((int)due);
				else if (due < -500) framesRun = clock.ElapsedMilliseconds * 60 / 1000;
			}
		}
	}

	// コマンドを一つ実行する（quit で false）
	public static bool Execute(string line)
	{
		// Splits at the first space only, so "type hello world" gives the argument "hello world".
		string[] parts = line.Trim().Split(new[] { ' ' }, 2);
		string arg = parts.Length > 1 ? parts[1].Trim() : "";
		switch (parts[0])
		{
			case "": break;
			case "tap": Tap(arg); break;
			case "click": Click(); break;
			// A missing or non-numeric argument throws FormatException, which the console prints
			// in full.
			case "drag": Drag(float.Parse(arg, CultureInfo.InvariantCulture)); break;
			case "gui": Gui(arg); break;
			case "type": TypeText(arg); break;
			case "key": Key(arg); break;
			case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
			case "show": Console.Write(Show()); break;
			case "quit": return false;
			default: throw new ArgumentException("unknown command: " + parts[0]);
		}
		return true;
	}

	public static void Tap(string name)
	{
		Engine.StartPending();
		GameObject go = GameObject.Find(name);
		if (go == null) throw new InvalidOperationException("no active object " + name);
		// Searches the named object and everything under it. A button with no Image counts as
		// pressable.
		Button button = Engine.AllObjects().Where(g => g.activeInHierarchy && (g == go || IsUnder(g.transform, go.transform)))
			.Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null && b.enabled && b.GetComponent<Image>()?.enabled != false);	// 画像を消したボタンは押せない
		if (button == null) throw new InvalidOperationException("no button on " + name);
		button.Click();
		Step(1);
	}
	static bool IsUnder(Transform t, Transform parent)
	{
		// Starts at the parent, so t itself never counts; Tap checks g == go separately.
		for (t = t.parent; t != null; t = t.parent) if (t == parent) return true;
		return false;
	}

	public static void Click()
	{
		Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		Input.PressMouse();
		Step(1);
		// Released without a step, so the press lasts exactly one frame.
		Input.mouseHeld = false;
	}

	// 押して、数フレームで DY 動かして、離す
	public static void Drag(float dy)
	{
		// Eight frames in all: press, six even moves of dy/6 (300 gives 50 per frame), then
		// release.
		const int moves = 6;
		Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		Input.PressMouse();
		Step(1);
		for (int i = 0; i < moves; i++)
		{
			Input.mousePosition += new Vector3(0, dy / moves, 0);
			Step(1);
		}
		Input.mouseHeld = false;
		Step(1);
	}

	public static void Gui(string label)
	{
		if (!GUI.Click(label)) throw new InvalidOperationException("no GUI button " + label);
		Step(1);
	}

	public static void TypeText(string text)
	{
		if (TouchScreenKeyboard.current == null || TouchScreenKeyboard.current.done) throw new InvalidOperationException("no keyboard is open");
		TouchScreenKeyboard.current.Finish(text);
		Step(1);
	}

	public static void Key(string name)
	{
		Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), name, true));
		Step(1);
	}

	/// <summary>
	/// Rounded to whole frames: 0.5 s is 30 frames, and under 1/120 s is none.
	/// </summary>
	public static void Wait(float seconds) { Step((int)Math.Round(seconds * 60)); }

	// 画面の文字と画像、モデル（レンダラーの代わりに名前・スケール・再生中のクリップ）と IMGUI のラベル
	public static string Show()
	{
		StringBuilder sb = new StringBuilder("scene: " + Engine.sceneName + "\n");
		foreach (GameObject go in Engine.AllObjects().Where(g => g.activeInHierarchy))
		{
			Text text = go.GetComponent<Text>();
			// Line breaks become " / " so each object stays on one output line.
			if (text != null && text.enabled) sb.Append("  " + go.name + ": " + text.text.Replace("\r", "").Replace("\n", " / ") + "\n");
			Image image = go.GetComponent<Image>();
			if (image != null && image.enabled)
			{
				// Shows the override sprite when one is set, else the base sprite. No sprite gives
				// empty brackets.
				Sprite sprite = image.overrideSprite ?? image.sprite;
				sb.Append("  " + go.name + " [" + (sprite != null ? sprite.name : "") + "] " + image.color + "\n");
			}
			Animation anim = go.GetComponent<Animation>();
			if (anim != null) sb.Append("  " + go.name + " scale " + go.transform.localScale + " playing " + (anim.playing ?? "-") + "\n");
		}
		foreach (string label in GUI.labels) sb.Append("  gui: " + label + "\n");
		return sb.ToString();
	}
}
