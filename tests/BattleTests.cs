/*
 * Plays battles in the battle scene: one full three-round game against the CPU, run by GameManager
 * to the result and back to battle_select, and rule checks where GameManager is disabled and
 * BattleManager is called by hand. Setup writes decks, attributes and HP maxima before the scene
 * loads. Act plays one card and reports whose name turned yellow, and Hp reads HP back from the
 * on-screen text. In each rule test, every Act starts from the HP and effects left by the earlier
 * ones, so their order is part of the expectation.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("World")]
public class BattleTests
{
	static CardData Cd { get { return World.Find<CardData>("CardData"); } }

	// バトルの準備：各プレイヤーのデッキ（同じカード 6 枚）・属性・HP 上限
	static void Setup(int rounds, int[] cards, int[] atrs, int[] hps)
	{
		PlayerData pd = World.Player;
		// 通常は battle_select から始まる（NetworkManager もそこで作られる）
		if (GameObject.Find("NetworkManager") == null) World.Load("battle_select");
		GameHost.Step(1);
		pd.SetOnlineBattleFlag(false);
		pd.SetBattlePlayerNum(cards.Length);
		pd.SetBattleRoundNum(rounds);
		for (int p = 0; p < cards.Length; p++)
		{
			// Each player's six slots all get the same card id, so which slot is played does not
			// change the outcome.
			for (int i = 0; i < 6; i++) Cd.SetBattleDeckCardID(cards[p], p, i);
			Cd.SetBattleDeckAttribute(atrs[p], p);
			Cd.SetBattlePlayerHpMax(hps[p], p);
		}
	}
	static int Hp(int p)
	{
		GameObject info = GameObject.Find("Player" + p + "/HpData/HPCanvas/HPInfo");
		// Takes the second space-separated word and keeps the part before '/', so the word
		// "90/100" gives 90; a player with no HPInfo object reads as 0.
		return info == null ? 0 : int.Parse(info.GetComponent<Text>().text.Split(' ')[1].Split('/')[0]);
	}
	static void StepUntil(System.Func<bool> done, int max = 6000)
	{
		// Steps at most max frames (6000 by default) and on timeout fails with GameHost.Show() as
		// the message.
		for (int i = 0; i < max && !done(); i++) GameHost.Step(1);
		Assert.True(done(), GameHost.Show());
	}

	[Fact]
	public void Job5_BattleAgainstCpuToResultAndBack()
	{
		PlayerData pd = World.Player;
		if (pd.IsLanguageEnglish()) pd.FlipLanguageSetting();
		// 全体に38ダメージのカードで 3 ラウンドとも 1 ターン勝利、CPU は回復のみ
		Setup(3, new[] { 252, 7, 7 }, new[] { 3, 3, 3 }, new[] { 100, 30, 30 });
		Cd.SetBattleJewelRate(10);
		Cd.SetMissionNum(8, 9);
		// Expected total: three rounds of the 50 turn bonus give 150, 9 points at rate 10 give 90,
		// and 50 more is added only if 8-9 was not cleared before.
		int bonus = pd.IsMissionClear(8, 9) ? 0 : 50;
		int jewel = pd.GetPlayerJewel();
		World.Load("battle");
		Assert.Equal("ROUND 1", World.Text("RoundText"));
		for (int round = 1; round <= 3; round++)
		{
			StepUntil(() => GameObject.Find("CardBtn5") != null && World.Text("Info") == "カードをタップして攻撃");
			GameHost.Wait(0.6f);
			// Of the two taps, only CardBtn3 is used up: after 0.7 s it is gone while CardBtn0
			// remains.
			GameHost.Tap("CardBtn0");
			GameHost.Tap("CardBtn3");
			GameHost.Wait(0.7f);
			Assert.Null(GameObject.Find("CardBtn3"));
			Assert.NotNull(GameObject.Find("CardBtn0"));
			StepUntil(() => World.Find<Text>("ResultText").enabled);
			Assert.Equal("ROUND " + round + " が終了！\n勝ち点 3 を 獲得！\n3ターン勝利ボーナス 50 ジュエルを 獲得！", World.Text("ResultText"));
			Assert.Equal(0, Hp(1) + Hp(2));
		}
		StepUntil(() => World.Find<GameManager>("GameManager").IsBattleEnd());
		Assert.Equal("カードバトルが 終了した！\n\n勝ち点 9 により 90 ジュエルを 獲得！" + (bonus > 0 ? "\nクリアボーナス 50 ジュエルを 獲得！" : ""), World.Text("ResultText"));
		Assert.Equal(jewel + 150 + 90 + bonus, pd.GetPlayerJewel());
		Assert.True(pd.IsMissionClear(8, 9));
		Assert.True(Everyplay.IsRecording());
		GameHost.Wait(1.1f);
		GameHost.Click();
		GameHost.Step(1);
		Assert.Equal("battle_select", Engine.sceneName);
		Assert.NotNull(GameObject.Find("MissionManager"));
		Assert.False(Everyplay.IsRecording());
		Assert.Equal(1, pd.GetReplayNumber());
	}

	// ルール確認：GameManager の進行を止め、GameManager と同じ順で BattleManager を呼ぶ（デッキ先頭のカードを出す）
	static BattleManager Duel(int players, int hp = 100)
	{
		Setup(players, new[] { 13, 13, 13 }.Take(players).ToArray(), new[] { 3, 4, 5 }.Take(players).ToArray(), new[] { hp, hp, hp });
		World.Load("battle");
		// Disabling GameManager before the first frame stops its own progression, so only Act's
		// calls move the battle on; BattleManager sits on the same object.
		World.Find<GameManager>("GameManager").enabled = false;
		GameHost.Step(1);
		return World.Find<BattleManager>("GameManager");
	}
	// カードを出して行動を終え、次に行動するプレイヤー（名前が黄色）を返す
	static int Act(BattleManager bm, int pl, int card)
	{
		Cd.SetBattleDeckCardID(card, pl, 0);
		bm.DispCardImage(pl, 0, World.Find<Image>("Card1"));
		bm.AttackStart(pl);
		GameHost.Wait(2.2f);
		for (int p = 0; p < 3; p++)
			if (GameObject.Find("Player" + p + "/HpData/HPCanvas/HPName")?.GetComponent<Text>().color == Color.yellow) return p;
		return -1;
	}
	static string Hps() { return Hp(0) + " " + Hp(1) + " " + Hp(2); }

	[Fact]
	public void Commands_DamageHealSidesComboMultiply()
	{
		BattleManager bm = Duel(3);
		// 全体ダメージ / 属性ダメージ（友愛だけ）/ ダメージ＋自分回復
		Assert.Equal(1, Act(bm, 0, 13));
		Assert.Equal("100 90 90", Hps());
		Assert.Equal(2, Act(bm, 1, 8));
		Assert.Equal("100 90 69", Hps());
		Assert.Equal(0, Act(bm, 2, 5));
		Assert.Equal("67 90 89", Hps());
		Assert.Equal("ROUND 1  TURN 2", World.Text("InfoTurn"));
		// もう一度行動：同じプレイヤーが続けて、ターンは進まない
		Assert.Equal(0, Act(bm, 0, 4));
		Assert.Equal("67 76 75", Hps());
		// 以後スキル2（攻撃後に切替）→ スキル2 の「以後スキル1」
		Assert.Equal(1, Act(bm, 0, 33));
		Assert.Equal(2, bm.CommandSideNum(0));
		Assert.Equal("67 58 57", Hps());
		Act(bm, 0, 33);
		Assert.Equal(1, bm.CommandSideNum(0));
		Assert.Equal("67 58 57", Hps());
		// スキル2で再行動：次の 1 回だけスキル2（友愛に18）
		Assert.Equal(0, Act(bm, 0, 45));
		Assert.Equal(2, bm.CommandSideNum(0));
		Act(bm, 0, 13);
		Assert.Equal(1, bm.CommandSideNum(0));
		Assert.Equal("67 58 39", Hps());
		// 次の番2回行動（回復を挟む）
		Assert.Equal(1, Act(bm, 0, 34));
		Assert.Equal(2, Act(bm, 1, 1));
		Assert.Equal(0, Act(bm, 2, 1));
		Assert.Equal("67 78 59", Hps());
		Assert.Equal(0, Act(bm, 0, 61));
		Assert.Equal(1, Act(bm, 0, 61));
		Assert.Equal("67 54 35", Hps());
		// 次のダメージ2倍（1回だけ）
		Assert.Equal(2, Act(bm, 1, 28));
		Act(bm, 1, 13);
		Assert.Equal("47 54 15", Hps());
		Act(bm, 1, 13);
		Assert.Equal("37 54 5", Hps());
		// 友愛から30吸収（残り5でも30回復）
		Act(bm, 0, 17);
		Assert.Equal("67 54 0", Hps());
		Assert.False(bm.IsBattleEnd());
		Assert.Equal(0, bm.GetWinningPoint());
	}

	[Fact]
	public void Commands_GuardsReflectsMissKo()
	{
		BattleManager bm = Duel(3);
		// 1回無効（62 で以後スキル2 → 43 のスキル2）と次の番まで無効
		Act(bm, 1, 62);
		Act(bm, 2, 62);
		Act(bm, 1, 43);
		Act(bm, 2, 3);
		Act(bm, 0, 13);
		Assert.Equal("100 100 100", Hps());
		Act(bm, 0, 13);
		Assert.Equal("100 90 100", Hps());
		// 1回反射（自分が動くと次の番までの無効は切れる）
		Act(bm, 2, 62);
		Act(bm, 0, 13);
		Assert.Equal("90 80 100", Hps());
		Act(bm, 0, 13);
		Assert.Equal("90 70 90", Hps());
		// 次の番まで反射
		Act(bm, 1, 16);
		Act(bm, 0, 13);
		Act(bm, 0, 13);
		Assert.Equal("70 70 70", Hps());
		// 全体の次のスキルをミスに（1回だけ）
		Act(bm, 0, 62);
		Act(bm, 0, 29);
		Act(bm, 1, 4);
		Assert.Equal("70 70 70", Hps());
		Act(bm, 1, 4);
		Assert.Equal("46 70 46", Hps());
		// 全回復、以後スキル1、一撃で倒す
		Act(bm, 0, 12);
		Act(bm, 0, 33);
		Assert.Equal("100 70 46", Hps());
		Act(bm, 0, 24);
		Assert.Equal("100 0 46", Hps());
		Assert.False(bm.IsBattleEnd());
		Assert.Equal(-1, Act(bm, 0, 198));
		Assert.Equal("100 0 0", Hps());
		Assert.True(bm.IsBattleEnd());
		Assert.Equal(3, bm.GetWinningPoint());
	}

	[Fact]
	public void Points_WinLoseDrawAndTurnBonus()
	{
		PlayerData pd = World.Player;
		if (!pd.IsLanguageEnglish()) pd.FlipLanguageSetting();
		Cd.SetBattleJewelRate(10);
		// 1対1：3ターンを過ぎた勝利はボーナスなし
		BattleManager bm = Duel(2);
		// Card 252 takes 38 and card 1 heals 20, so player 1 goes 100, 82, 64, 46, 28 over four
		// turns and falls to the fifth hit, after the 3-turn bonus window.
		for (int i = 0; i < 4; i++) { Act(bm, 0, 252); Act(bm, 1, 1); }
		int jewel = pd.GetPlayerJewel();
		Act(bm, 0, 252);
		Assert.Equal(3, bm.GetWinningPoint());
		Assert.Equal("ROUND 1 is over!\nGet 3 points！", World.Text("ResultText"));
		Assert.Equal(jewel, pd.GetPlayerJewel());
		// 3ターン以内の勝利はボーナス、負けは 0 点
		bm = Duel(2, 30);
		Act(bm, 0, 252);
		Assert.Equal("ROUND 1 is over!\nGet 3 points！\n3turn win bonus : get 50 jewel!", World.Text("ResultText"));
		Assert.Equal(jewel + 50, pd.GetPlayerJewel());
		bm = Duel(2, 30);
		Act(bm, 1, 252);
		Assert.Equal(0, bm.GetWinningPoint());
		Assert.Equal("ROUND 1 is over!\nIt was not able to get the points...", World.Text("ResultText"));
		// 3人：相打ちで自分も倒れると 1 点、10 ターンを過ぎると 1 点
		bm = Duel(3, 30);
		Act(bm, 1, 252);
		Assert.Equal(1, bm.GetWinningPoint());
		bm = Duel(3);
		// Thirty heal-only actions make ten full turns of three players; with nobody down, the
		// turn limit ends the round for 1 point.
		for (int t = 0; t < 30; t++) Act(bm, t % 3, 1);
		Assert.True(bm.IsBattleEnd());
		Assert.Equal(1, bm.GetWinningPoint());
		Assert.Equal("ROUND 1 is over!\nGet 1 points！", World.Text("ResultText"));
		// Switches back from English and reloads battle_select for the tests that follow.
		pd.FlipLanguageSetting();
		World.Load("battle_select");
	}
}
