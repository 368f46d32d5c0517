/*
 * Drives the main scene with taps and drags to check deck editing, deck cost limits and card
 * selling against the PlayerData and CardData state behind the screens. Each test first adds owned
 * cards so that known cards sit at the end of the list. It then loads "main" and compares the
 * shown text and enabled flags with values worked out from the data classes. The "World"
 * collection runs these tests one at a time on one shared world, so any card a test does not
 * delete stays owned for later tests.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("World")]
public class DeckTests
{
	/// <summary>
	/// Looked up again on every access, so it always returns the CardData of the scene that is
	/// loaded at that moment.
	/// </summary>
	static CardData Cards { get { return World.Find<CardData>("CardData"); } }
	/// <summary>
	/// Reads only the Image's enabled flag; the tests use it to tell whether a list entry has been
	/// scrolled into view.
	/// </summary>
	static bool Shown(string name) { return World.Find<Image>(name).enabled; }

	// 6: デッキ2の3枚目を、スワイプした一覧の下の方のカードと入れ替えて保存
	[Fact]
	public void DeckEditSwapsSlotWithSwipedCard()
	{
		PlayerData pd = World.Player;
		CardData cd = Cards;
		while (pd.GetOwnCardNum() < 40) pd.SetOwnCardSpace(43);
		// The loop pads the collection to at least 40 cards using card 43, so the last list index
		// is expected to hold card 43 and to lie below the first screen of the list.
		int idx = pd.GetOwnCardNum() - 1;
		// Expected deck 1 cost after the swap is the current cost, minus the cost of the card in
		// slot 2, plus the cost of card 43. For example, 25 − 4 + 6 gives 27, shown as "COST
		// 27/30".
		int cost = cd.GetDeckCost(1) - cd.GetCardCost(cd.GetCardPos(cd.GetDeckCardID(1, 2))) + cd.GetCardCost(cd.GetCardPos(43));
		World.Load("main");
		GameHost.Tap("SelectBanner0");
		GameHost.Tap("DeckButton1");
		GameHost.Tap("CardData2");
		Assert.False(Shown("CardListData" + idx + "/CardListButton"));
		// A 1000 drag scrolls the list far enough to enable the button of the last entry.
		GameHost.Drag(1000);
		Assert.True(Shown("CardListData" + idx + "/CardListButton"));
		GameHost.Tap("CardListData" + idx);
		// The preview shows the new cost before anything is saved; the saved deck text only
		// changes after ChangeButton.
		Assert.Equal("COST " + cost + "/30", World.Text("ChangeDeckNum"));
		GameHost.Tap("ChangeButton");
		Assert.EndsWith("cost " + cost + "/30", World.Text("DeckText"));
		Assert.StartsWith(cd.GetCardName(cd.GetCardPos(43)), World.Text("CardData2/CardName"));
		// The slot stores both the list index of the chosen card and its card ID, and that card is
		// flagged as a member of deck 1.
		Assert.Equal(idx, pd.GetOwnDeckCardListNum(1, 2));
		Assert.Equal(43, cd.GetDeckCardID(1, 2));
		Assert.True(pd.IsDeckCard(idx, 1));
	}

	// 7: 一覧から詳細を開き、レアリティ6を500ジュエルで売ると、ジュエルが数え上がる
	[Fact]
	public void SellCardCountsJewelsUp()
	{
		PlayerData pd = World.Player;
		// Card 24 is expected to be a "SUPER RARE+" card that sells for 500.
		pd.SetOwnCardSpace(24);
		int idx = pd.GetOwnCardNum() - 1, jewel = pd.GetPlayerJewel();
		World.Load("main");
		GameHost.Tap("SelectBanner1");
		GameHost.Drag(1000);
		GameHost.Tap("CardListData" + idx);
		Assert.Equal("SUPER RARE+", World.Text("CardRare"));
		GameHost.Tap("SellButton");
		Assert.Contains("500", World.Text("SellInfo"));
		GameHost.Tap("YesButton");
		Assert.Equal(jewel + 500, pd.GetPlayerJewel());
		// The sale removes the card, so the count falls back to idx and that list entry's object
		// no longer exists.
		Assert.Equal(idx, pd.GetOwnCardNum());
		Assert.Null(GameObject.Find("CardListData" + idx));
		// The jewel display counts up: right after the sale it shows jewel + 10, and it reaches
		// jewel + 500 within 2 seconds.
		Assert.Equal("" + (jewel + 10), World.Text("InfoJewelData"));
		GameHost.Wait(2);
		Assert.Equal("" + (jewel + 500), World.Text("InfoJewelData"));
	}

	// コスト30超えは入れ替え不可、デッキのカードは売れない、売却でデッキのリスト番号が詰まる
	[Fact]
	public void DeckRules()
	{
		PlayerData pd = World.Player;
		CardData cd = Cards;
		pd.SetOwnCardSpace(7);
		pd.SetOwnCardSpace(24);
		pd.SetOwnCardSpace(54);
		// x, a and b are the list indices of cards 7, 24 and 54 added just above.
		int x = pd.GetOwnCardNum() - 3, a = x + 1, b = x + 2;
		int orgId = cd.GetDeckCardID(0, 0), orgList = pd.GetOwnDeckCardListNum(0, 0), slot1 = cd.GetDeckCardID(0, 1);
		// Puts card 24 (list index a) into deck 0 slot 0, passing the old and the new list
		// numbers; the restore at the end passes them the other way round.
		cd.SetDeckCardID(24, 0, 0, orgList, a);
		World.Load("main");
		GameHost.Tap("SelectBanner0");
		GameHost.Tap("CardData1");
		GameHost.Drag(1000);
		GameHost.Tap("CardListData" + b);
		// "COST 33/30" split on space and slash gives {"COST","33","30"}, so index 1 is the new
		// cost, and card 54 must push it over 30.
		Assert.True(int.Parse(World.Text("ChangeDeckNum").Split(' ', '/')[1]) > 30);
		GameHost.Tap("ChangeButton");
		// The change is refused: the dialog's button stays enabled, slot 1 keeps its card, and
		// card b is not flagged for deck 0.
		Assert.True(Shown("ChangeButton"));
		Assert.Equal(slot1, cd.GetDeckCardID(0, 1));
		Assert.False(pd.IsDeckCard(b, 0));

		GameHost.Tap("BackButton");
		GameHost.Tap("BackButton");
		GameHost.Tap("SelectBanner1");
		GameHost.Drag(1000);
		GameHost.Tap("CardListData" + a);
		// A card that is in a deck gets no usable sell button, and tapping the disabled button
		// makes GameHost throw.
		Assert.False(Shown("SellButton"));
		Assert.Throws<InvalidOperationException>(() => GameHost.Tap("SellButton"));

		GameHost.Tap("BackButton");
		GameHost.Tap("CardListData" + x);
		GameHost.Tap("SellButton");
		GameHost.Tap("YesButton");
		// Selling x, which sits before a, shifts later entries down by one; the deck slot's list
		// number follows from a to a − 1 and still names card 24.
		Assert.Equal(a - 1, pd.GetOwnDeckCardListNum(0, 0));
		Assert.Equal(24, pd.GetOwnDeckCardID(0, 0));
		Assert.True(pd.IsDeckCard(a - 1, 0));

		// Restores the original slot 0 card and recomputes the deck attribute so that later tests
		// see deck 0 as before.
		cd.SetDeckCardID(orgId, 0, 0, a - 1, orgList);
		cd.SetPlayerDeckAttribute(cd.GetDeckAtrInt(0), 0);
		// Deletes the higher index first, so the lower index a − 1 still points at card 24 when it
		// is removed.
		pd.DeleteOwnCard(b - 1);
		pd.DeleteOwnCard(a - 1);
	}
}
