/*
 * Drives the battle_select scene through GameHost taps and drags, and checks mission listing,
 * locked series, deck choice, the online setup screens and CSV loading against CardData and
 * PlayerData. All tests share one static World, so each one sets the player state it relies on
 * (tutorial stage, language, clear data). Several also reload battle_select or put changed assets
 * back, so the next test starts from a known scene. OpenMissions is the common entry: it matches
 * the language, loads the scene, steps one frame and then taps the first game-mode banner.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("World")]
public class BattleSelectTests
{
	static CardData Cd { get { return World.Find<CardData>("CardData"); } }
	static bool Shown(string name) { return World.Find<Image>(name).enabled; }

	static void OpenMissions(bool english = false)
	{
		// FlipLanguageSetting toggles the setting, so it is called only when the current language
		// differs from the one asked for.
		if (World.Player.IsLanguageEnglish() != english) World.Player.FlipLanguageSetting();
		World.Load("battle_select");
		GameHost.Step(1);
		GameHost.Tap("GameModeBanner0");
	}

	// ジョブ4：バトル 1-4 をデッキ2で開始すると、デッキ・HP・ジュエル倍率を持って battle へ
	[Fact]
	public void MissionStartLoadsBattleWithMissionData()
	{
		// With stage 3, StartButton loads battle; with stage 1 the same button loads tutorial
		// instead, as SelectionRules checks.
		World.Player.SetTutorialData(3);
		OpenMissions();
		GameHost.Tap("MissionBanner0");
		// Mission entries count from zero, so Mission3 under the first banner is battle 1-4.
		Assert.Equal("バトル 1-4", World.Text("Mission3/MissionText"));
		Assert.True(Shown("ArrowDown"));
		Assert.False(Shown("ArrowUp"));
		float y = GameObject.Find("Mission0").transform.localPosition.y;
		// Dragging by 60 raises Mission0's local y and brings up the up arrow.
		GameHost.Drag(60);
		Assert.True(GameObject.Find("Mission0").transform.localPosition.y > y);
		Assert.True(Shown("ArrowUp"));
		GameHost.Tap("Mission3");
		GameHost.Tap("DeckButton1");
		Assert.Equal("デッキ2", World.Text("DeckNum"));
		GameHost.Tap("StartButton");
		Assert.Equal("battle", Engine.sceneName);
		// Row 3 of MissionData is mission 1-4. Its columns 3 to 8 must match battle deck 1,
		// columns 9 to 14 battle deck 2, and columns 18 and 20 the enemy model names, while the
		// chosen deck slot 1 becomes battle deck 0.
		string[] row = Resources.Load<TextAsset>("MissionData").text.Split('\n')[3].Split(',');
		CardData cd = Cd;
		for (int i = 0; i < 6; i++)
		{
			Assert.Equal(cd.GetDeckCardID(1, i), cd.GetBattleDeckCardID(0, i));
			Assert.Equal(int.Parse(row[3 + i]), cd.GetBattleDeckCardID(1, i));
			Assert.Equal(int.Parse(row[9 + i]), cd.GetBattleDeckCardID(2, i));
		}
		Assert.Equal((1, 4), (cd.GetMissionArea(), cd.GetMissionStage()));
		Assert.Equal(new[] { 69, 69 }, new[] { cd.GetBattlePlayerHpMax(1), cd.GetBattlePlayerHpMax(2) });
		Assert.Equal(16, cd.GetbattleJewelRate());
		Assert.Equal(row[18] + row[20], cd.GetEnemyModelName(0) + cd.GetEnemyModelName(1));
		Assert.Equal((3, 3, false), (World.Player.GetBattlePlayerNum(), World.Player.GetBattleRoundNum(), World.Player.GetOnlineBattleFlag()));
		World.Load("battle_select");
	}

	// 選択の規則：鍵つきシリーズは灰色で押せない、クリア印、デッキの色、戻る、チュートリアル中の開始
	[Fact]
	public void SelectionRules()
	{
		PlayerData pd = World.Player;
		// With these clears, banner 1 opens and marks battle 2-3 as cleared, while banner 7 stays
		// gray and tapping it opens no mission list.
		pd.SaveMissionClearData(1, 10);
		pd.SaveMissionClearData(2, 3);
		OpenMissions();
		Assert.Equal(Color.white, World.Find<Image>("MissionBanner1/MissionButton").color);
		Assert.Equal(Color.gray, World.Find<Image>("MissionBanner7/MissionButton").color);
		GameHost.Tap("MissionBanner7");
		Assert.Null(GameObject.Find("Mission0"));
		GameHost.Tap("MissionBanner1");
		Assert.Equal("バトル 2-3", World.Text("Mission2/MissionText"));
		Assert.True(Shown("Mission2/ClearIcon"));
		Assert.Equal(pd.IsMissionClear(2, 2), Shown("Mission1/ClearIcon"));
		GameHost.Tap("Mission2");
		Assert.True(Shown("Mission/ClearIcon"));
		GameHost.Tap("DeckButton2");
		// The selected deck turns green and the others stay white; DeckNum counts from one, so
		// index 2 reads デッキ3.
		Assert.Equal(new[] { Color.white, Color.white, Color.green }, Enumerable.Range(0, 3).Select(i => World.Find<Image>("DeckButton" + i + "/DeckBtn").color));
		Assert.Equal("デッキ3", World.Text("DeckNum"));
		Assert.StartsWith(Cd.GetCardName(Cd.GetCardPos(Cd.GetDeckCardID(2, 0))) + "   cost ", World.Text("CardData0/CardName"));
		GameHost.Tap("BackButton");
		Assert.Null(GameObject.Find("DeckButton0"));
		Assert.NotNull(GameObject.Find("Mission9"));
		// In tutorial stage 1, StartButton loads tutorial and moves the stage to 2; stage 3 is
		// then restored and the scene reopened.
		pd.SetTutorialData(1);
		OpenMissions(true);
		GameHost.Tap("MissionBanner1");
		GameHost.Tap("Mission0");
		Assert.Equal("Battle 2-1", World.Text("Mission/MissionText"));
		Assert.Equal("Deck1", World.Text("DeckNum"));
		GameHost.Tap("StartButton");
		Assert.Equal(("tutorial", 2), (Engine.sceneName, pd.GetTutorialData()));
		pd.SetTutorialData(3);
		OpenMissions();
	}

	// オンライン対戦の画面：接続ボタン、ルーム作成・一覧ボタン、戻る（オフラインでも落ちない）
	[Fact]
	public void OnlineBranchBuildsOffline()
	{
		OpenMissions();
		GameHost.Tap("BackButton");
		GameHost.Tap("GameModeBanner1");
		Assert.True(Shown("ConnectButton"));
		Assert.False(Shown("RoomButton"));
		GameHost.Tap("DeckButton1");
		// Connecting adds a NetworkView to NetworkManager and replaces ConnectButton with the room
		// and list buttons.
		GameHost.Tap("ConnectButton");
		Assert.NotNull(GameObject.Find("NetworkManager").GetComponent<NetworkView>());
		Assert.True(Shown("RoomButton") && Shown("ListButton") && !Shown("ConnectButton"));
		Assert.StartsWith("作成するルーム：\nRoom ", World.Text("NetworkName"));
		GameHost.Tap("ListButton");
		Assert.Equal("接続状況：\n接続待ちです。", World.Text("NetworkInfo"));
		Assert.Contains("gui: バトルルームをタップして選択してください。", GameHost.Show());
		GameHost.Tap("BackButton");
		Assert.Equal("デッキ1", World.Text("DeckNum"));
		GameHost.Tap("BackButton");
		Assert.NotNull(GameObject.Find("GameModeBanner0"));
		// 相手のカード選択は各側 1 回だけ読め、両側が読むと消える
		NetworkManager nm = World.Find<NetworkManager>("NetworkManager");
		nm.SetCardNumber(0, 4);
		Assert.Equal(new[] { 4, -1, 4, -1 }, new[] { nm.GetCardNumber(0, true), nm.GetCardNumber(0, true), nm.GetCardNumber(0, false), nm.GetCardNumber(0, false) });
	}

	// CRLF で保存された CSV も 1 行 1 件で読める（カードデータ・ミッション）
	[Fact]
	public void CsvWithWindowsLineEndingsLoads()
	{
		CardData cd = Cd;
		// CardData and the MissionData asset are shared, so the originals are kept and put back in
		// finally, even when an assertion fails.
		TextAsset cards = cd.charDataCsv, missions = Resources.Load<TextAsset>("MissionData");
		string missionText = missions.text, lastName = cd.GetCardName(421);
		try
		{
			cd.charDataCsv = new TextAsset { text = cards.text.Replace("\n", "\r\n") };
			// loadCharCsv is private, so reflection is used to reparse the swapped CSV; card 421
			// must keep the name parsed from the LF text.
			typeof(CardData).GetMethod("loadCharCsv", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(cd, null);
			Assert.Equal(lastName, cd.GetCardName(421));
			missions.text = missionText.Replace("\n", "\r\n");
			OpenMissions();
			GameHost.Tap("MissionBanner0");
			Assert.Equal("バトル 1-4", World.Text("Mission3/MissionText"));
		}
		finally { cd.charDataCsv = cards; missions.text = missionText; }
	}
}
