/*
 * Drives the summon_select and summon scenes with taps, clicks and waits to check paid and
 * ad-funded summons, replay recording and refusals against PlayerData and CardData. SetJewel fixes
 * the balance, Random.seed fixes the draws, and Reveal steps through the five-card reveal until
 * the scene moves on. Each test records the owned count first, and DropFrom deletes cards from the
 * end back to it.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("World")]
public class SummonTests
{
	static PlayerData P { get { return World.Player; } }
	static CardData CD { get { return World.Find<CardData>("CardData"); } }
	static void SetJewel(int n) { P.ReducePlayerJewel(P.GetPlayerJewel()); P.AddPlayerJewel(n); }
	/// <summary>
	/// Deleting from the end keeps lower list numbers in place.
	/// </summary>
	static void DropFrom(int own) { while (P.GetOwnCardNum() > own) P.DeleteOwnCard(P.GetOwnCardNum() - 1); }
	// 5 枚を 1 枚ずつタップで表示し、表示された名前を返す
	static List<string> Reveal()
	{
		List<string> names = new List<string>();
		// Waits 2.2 seconds per card before reading its name and clicking; the last 1.2 seconds
		// let the scene change.
		for (int i = 0; i < 5; i++) { GameHost.Wait(2.2f); names.Add(World.Text("CardName")); GameHost.Click(); }
		GameHost.Wait(1.2f);
		return names;
	}
	static string NameOf(int listNum) { return CD.GetCardName(CD.GetCardPos(P.GetOwnCardID(listNum))); }

	[Fact]
	public void Job8_SummonRevealsFiveCardsAndAddsThem()
	{
		Random.seed = 8;
		SetJewel(600);
		int own = P.GetOwnCardNum();
		World.Load("summon_select");
		GameHost.Tap("BannerSummon1");
		Assert.Equal("summon", Engine.sceneName);
		// Banner 1 costs 500, so 600 leaves 100.
		Assert.Equal(100, P.GetPlayerJewel());
		List<string> names = Reveal();
		Assert.Equal("summon_select", Engine.sceneName);
		Assert.Equal(own + 5, P.GetOwnCardNum());
		// The reveal order matches the list order of the added cards.
		for (int i = 0; i < 5; i++) Assert.Equal(NameOf(own + i), names[i]);
		Assert.Equal((own + 5) + " / 100", World.Text("InfoCardData"));
		DropFrom(own);
	}

	[Fact]
	public void Job9_VideoAdGivesJewelsThenCountdown()
	{
		PlayerPrefs.SetInt("AdsTime", 0);
		int before = P.GetPlayerJewel();
		World.Load("summon_select");
		GameHost.Step(1);
		Assert.Equal(P.IsLanguageEnglish() ? "watch video" : "動画を見る", World.Text("BannerSummon0/SummonButton/SummonCost"));
		// BGM は動画を見終わってから戻る
		TextWriter console = System.Console.Out;
		StringWriter output = new StringWriter();
		System.Console.SetOut(output);
		GameHost.Tap("BannerSummon0");
		System.Console.SetOut(console);
		Assert.DoesNotContain("sound: Acid_Jazz_1", output.ToString());
		Assert.Contains("500", World.Text("ConfirmBanner/ConfirmInfo"));
		Assert.Equal(before, P.GetPlayerJewel());
		GameHost.Tap("ConfirmBanner");
		Assert.Null(GameObject.Find("ConfirmBanner"));
		Assert.Equal(before + 500, P.GetPlayerJewel());
		// The jewel display counts up from before + 10 to before + 500.
		Assert.Equal("" + (before + 10), World.Text("InfoJewelData"));
		GameHost.Wait(1);
		Assert.Equal("" + (before + 500), World.Text("InfoJewelData"));
		// After the video the banner shows the remaining wait, ending in 29:5x or 30:00.
		Assert.Matches(@"(29:5\d|30:00)$", World.Text("BannerSummon0/SummonButton/SummonCost"));
		GameHost.Tap("BannerSummon0");
		// During the countdown, a tap opens no confirm banner.
		Assert.Null(GameObject.Find("ConfirmBanner"));
		System.Console.SetOut(output);
		GameHost.Wait(15);
		System.Console.SetOut(console);
		Assert.Contains("sound: Acid_Jazz_1", output.ToString());
	}

	[Fact]
	public void Job12_SummonIsRecordedAndReplayTurnsCyan()
	{
		int own = P.GetOwnCardNum();
		P.SetReplayBattle();
		World.Load("summon_select");
		Assert.Equal(Color.white, World.Find<Image>("ReplayButton").color);
		CD.SetCommonType(1);
		World.Load("summon");
		Assert.True(Everyplay.IsRecording());
		Reveal();
		Assert.False(Everyplay.IsRecording());
		// With a battle replay saved, the recorded summon becomes replay 2 and turns the button
		// cyan.
		Assert.Equal(2, P.GetReplayNumber());
		Assert.Equal(Color.cyan, World.Find<Image>("ReplayButton").color);
		DropFrom(own);
	}

	[Fact]
	public void SummonRefusalsRareDrawsEarlyTapAndTutorialReturn()
	{
		World.Load("summon_select");
		// ジュエル不足・空き不足では何も起きない
		SetJewel(499);
		GameHost.Tap("BannerSummon1");
		SetJewel(999);
		GameHost.Tap("BannerSummon2");
		Assert.Equal("summon_select", Engine.sceneName);
		// 499 is short of banner 1's 500 and 999 is short of banner 2's 1000, so neither changes
		// the scene or the balance.
		Assert.Equal(999, P.GetPlayerJewel());
		int own = P.GetOwnCardNum();
		SetJewel(1000);
		while (P.IsOwnCardSpace(5)) P.SetOwnCardSpace(1);
		GameHost.Tap("BannerSummon1");
		Assert.Equal("summon_select", Engine.sceneName);
		Assert.Equal(1000, P.GetPlayerJewel());
		DropFrom(own);
		// レア召喚：ランク3以上のみ、早すぎるタップは無視、チュートリアル3なら4にしてガイドへ
		int step = P.GetTutorialData();
		P.SetTutorialData(3);
		Random.seed = 12;
		GameHost.Tap("BannerSummon2");
		Assert.Equal(0, P.GetPlayerJewel());
		GameHost.Wait(1.5f);
		string first = World.Text("CardName");
		GameHost.Click();
		GameHost.Wait(0.7f);
		// A click 1.5 seconds in is ignored: 0.7 seconds later the same name is shown and the
		// second icon is still hidden.
		Assert.Equal(first, World.Text("CardName"));
		Assert.False(World.Find<Image>("CardIcon1").enabled);
		Reveal();
		Assert.Equal("tutorial", Engine.sceneName);
		// Tutorial step 3 becomes 4 and the game returns to the guide.
		Assert.Equal(4, P.GetTutorialData());
		// Rare summons give ranks 3 to 6 only.
		for (int i = 0; i < 5; i++) Assert.InRange(CD.GetCardRankInt(CD.GetCardPos(P.GetOwnCardID(own + i))), 3, 6);
		P.SetTutorialData(step);
		DropFrom(own);
	}
}
