// Scene builders: BattleSelect
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// バトル選択（ミッション・オンライン対戦）
	static void BattleSelect()
	{
		SceneCamera();
		GameObject canvas = Obj("Canvas");
		Obj("MissionPos", canvas, -320, 100);
		Obj("CardPos", canvas, 0, 40);
		GameObject go = Obj("MissionManager");
		MissionManager mm = go.AddComponent<MissionManager>();
		mm.missionCsv = Resources.Load<TextAsset>("MissionData");
		mm.MissionStartBannerPrefab = Prefab("MissionBannerPrefab", p =>
		{
			p.AddComponent<MissionBanner>();
			GameObject b = Img("MissionButton", p).gameObject;
			OnClick(b, p, "MissionBanner", "PushMissionBanner");
			Img("BattleImage", b);
			Txt("MissionText", b);
		});
		mm.MissionButtonPrefab = Prefab("MissionButtonPrefab", p =>
		{
			p.AddComponent<Image>();
			// The prefab root is both the button and the handler's target.
			OnClick(p, p, "MissionButton", "PushMissionButton").gameObject.AddComponent<MissionButton>();
			Img("EnemyIcon1", p);
			Img("EnemyIcon2", p);
			Img("ClearIcon", p, "Image/icon/clear").enabled = false;
			foreach (string t in new[] { "MissionText", "MissionJewel", "EnemyInfo1", "EnemyInfo2" }) Txt(t, p);
		});
		mm.ServerRoomPrefab = Prefab("ServerRoomPrefab", p =>
		{
			p.AddComponent<Image>();
			// Room rows reuse the MissionButton component but call PushRoomButton.
			OnClick(p, p, "MissionButton", "PushRoomButton").gameObject.AddComponent<MissionButton>();
			Txt("RoomName", p);
		});
		mm.DeckCardPrefab = DeckCardPrefab();
		mm.DeckButtonPrefab = DeckButtonPrefab();
		mm.GameSelect0Sprite = Resources.Load<Sprite>("Image/banner/mission");
		mm.GameSelect1Sprite = Resources.Load<Sprite>("Image/banner/online");
		mm.NetworkManagerPrefab = Prefab("NetworkManagerPrefab", p =>
		{
			p.AddComponent<NetworkManager>().CustomSkin = new GUISkin { name = "CustomSkin" };
			p.AddComponent<NetworkView>();
		});

		Img("GuideChar", canvas, "Image/guide/guide_char");
		Txt("DeckNum", canvas);
		Img("DeckBox", canvas);
		Txt("DeckText", canvas);
		// Pairs of object name and handler name, read two at a time. The names are used as they
		// stand.
		string[] buttons = { "StartButton", "PushStartButton", "ConnectButton", "PushConnectButton", "RoomButton", "PushRoomButon", "ListButton", "PushListButton" };
		// Every handler targets the MissionManager object go.
		for (int i = 0; i < buttons.Length; i += 2) OnClick(Img(buttons[i], canvas).gameObject, go, "MissionManager", buttons[i + 1]);
		Txt("NetworkName", canvas);
		Txt("NetworkInfo", canvas);
		Img("ArrowUp", canvas, "Image/arrow_up").gameObject.AddComponent<ArrowManager>().moveUpFlag = true;
		Img("ArrowDown", canvas, "Image/arrow_down").gameObject.AddComponent<ArrowManager>().moveUpFlag = false;
		// Built after MissionManager exists, because MenuFrame finds the manager by name to add
		// FooterManager.
		MenuFrame(canvas, "MissionManager");
		Obj("EasyTouch").AddComponent<EasyTouch>();
		Obj("Receiver").AddComponent<TouchManager>();
	}

	// デッキのボタンとカード（デッキ編集画面と共用）
	internal static GameObject DeckButtonPrefab()
	{
		// The battle select and deck screens build it the same way. The root's DeckButton is the
		// click target.
		return Prefab("DeckButtonPrefab", p =>
		{
			p.AddComponent<DeckButton>();
			GameObject b = Img("DeckBtn", p).gameObject;
			OnClick(b, p, "DeckButton", "ChangeDeckSet");
			Txt("DeckBtnNum", b);
		});
	}
	internal static GameObject DeckCardPrefab()
	{
		return Prefab("DeckCardPrefab", p =>
		{
			p.AddComponent<DeckCard>();
			foreach (string t in new[] { "CardName", "CardAtk1", "CardAtk2" }) Txt(t, p);
			OnClick(Img("CardButton", p).gameObject, p, "DeckCard", "MoveCharSet");
		});
	}
}
