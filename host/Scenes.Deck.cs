// Scene builders: Deck
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void DeckMain()
	{
		SceneCamera();
		GameObject canvas = Obj("Canvas");
		// Created before MenuFrame, which finds it by name to add FooterManager.
		DeckManager dm = Obj("DeckManager").AddComponent<DeckManager>();
		MenuFrame(canvas, "DeckManager");
		Obj("EasyTouch").AddComponent<EasyTouch>();
		Obj("Receiver").AddComponent<TouchManager>();

		// プレハブ
		dm.SelectBannerPrefab = Prefab("SelectBanner", p =>
		{
			p.AddComponent<SelectBanner>();
			Img("BannerImage", p);
			Txt("BannerInfo", p);
			GameObject button = Img("SelectButton", p).gameObject;
			OnClick(button, p, "SelectBanner", "PushSelectBanner");
			Txt("BannerName", button);
		});
		dm.DeckButtonPrefab = DeckButtonPrefab();
		dm.DeckCardPrefab = DeckCardPrefab();
		dm.CardListDataPrefab = Prefab("CardListData", p =>
		{
			p.AddComponent<CharCard>();
			OnClick(Img("CardListButton", p).gameObject, p, "CharCard", "DispCardInformation");
		});
		dm.SellBannerPrefab = Prefab("SellBanner", p =>
		{
			Img("SellBannerImage", p);
			Txt("SellInfo", p);
			// These buttons are inside a prefab, so the target is the name "DeckManager", looked
			// up when pressed. The labels go under their buttons.
			Txt("YesText", OnClick(Img("YesButton", p).gameObject, "DeckManager", "DeckManager", "PushSellButtonYes").gameObject);
			Txt("NoText", OnClick(Img("NoButton", p).gameObject, "DeckManager", "DeckManager", "PushSellButtonNo").gameObject);
		});
		dm.Banner0Sprite = Resources.Load<Sprite>("Image/banner/deck_banner");
		dm.Banner1Sprite = Resources.Load<Sprite>("Image/banner/card_banner");

		// 初期画面・デッキ編集
		Img("GuideChar", canvas, "Image/guide/guide_char");
		Img("PlayerCard", canvas, "Image/info/card_info");
		Txt("PlayerInfo", canvas);
		Img("DeckBox", canvas);
		Txt("DeckNum", canvas);
		Txt("DeckText", canvas);
		// CardPos sits at (0, 120) here and at (0, 40) in battle select.
		Obj("CardPos", canvas, 0, 120);

		// キャラクター選択
		Img("Card0", canvas);
		Txt("Card0Name", canvas);
		Txt("Card0Attribute", canvas);
		Txt("Card0Attack1", canvas, "ATTACK");
		Txt("Card0AttackText1", canvas);
		Txt("Card0Attack2", canvas, "ATTACK");
		Txt("Card0AttackText2", canvas);
		// In the scene itself, the manager object is targeted directly.
		OnClick(Img("ChangeButton", canvas, "Image/button/change").gameObject, dm.gameObject, "DeckManager", "PushChangeButton");
		Txt("ChangeDeckNum", canvas);

		// カード詳細・売却
		Img("CardImage", canvas);
		Txt("CardName", canvas);
		Txt("CardRare", canvas);
		Txt("CardAttribute", canvas);
		Txt("CardAttack1", canvas, "ATTACK");
		Txt("CardAttackText1", canvas);
		Txt("CardAttack2", canvas, "ATTACK");
		Txt("CardAttackText2", canvas);
		OnClick(Img("SellButton", canvas, "Image/button/sell").gameObject, dm.gameObject, "DeckManager", "PushSellButton");

		Img("ArrowUp", canvas, "Image/arrow_up").gameObject.AddComponent<ArrowManager>().moveUpFlag = true;
		Img("ArrowDown", canvas, "Image/arrow_down").gameObject.AddComponent<ArrowManager>().moveUpFlag = false;
	}
}
