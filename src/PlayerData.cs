using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// The save. One persistent object; the card lists are loaded from PlayerPrefs in Awake, which
/// must run before CardData.Awake reads the decks. Every change is saved at once. The next
/// battle's settings, the list scroll and the replay kind live only in memory.
/// </summary>
public class PlayerData : MonoBehaviour {

	//==============================
	// 変数宣言
	//==============================
	private const int DeckSetNum = 3;				// デッキ設定数
	/// <summary>
	/// 3 decks of 6 give 18 slots in deckCard, at index deck * 6 + position.
	/// </summary>
	private const int CardSetNum = 6;				// デッキ内カード枚数
	private const int OwnCardMaxNum = 100;			// 所持カード上限
	private const int StartJewel = 1000;			// 初期ジュエル
	private const int AdsWaitMinute = 30;			// 動画広告の待ち時間（分）
	private const int MissionStageNum = 10;			// シリーズ内のバトル数
	/// <summary>
	/// Indexed by rank - 1, so a rank outside 1 to 6 throws.
	/// </summary>
	private int[] SellPrice = {10, 30, 50, 100, 200, 500};	// レアリティ1～6の売却価格
	// 新規データの所持カード（レアリティ1・2）。6枚ずつデッキ1～3になる（各30コスト以下）
	private int[] StartCardID = {1, 2, 7, 8, 13, 14, 19, 20, 25, 26, 31, 32, 37, 38, 43, 44, 49, 50};

	private static PlayerData instance;			// 作成済みインスタンス

	// 所持カード: カードID * 8 + 所属デッキのビット（デッキ0～2）
	private List<int> ownCard = new List<int>();
	// デッキ情報: デッキ番号 * 6 + 位置 ごとの所持カードリスト番号
	private List<int> deckCard = new List<int>();

	private int replayNumber = 0;				// 0:なし 1:バトル 2:召喚
	private bool onlineBattleFlag = false;
	/// <summary>
	/// Until set, a battle has 3 players and 3 rounds.
	/// </summary>
	private int battlePlayerNum = 3;
	private int battleRoundNum = 3;
	private Vector3[] swipePosition = new Vector3[2];

	//--------------------------------------------------------------------
	// 処理名: Awake
	// 処理概要: 2重起動防止とデータ読み込み（無ければ新規データ作成）
	//--------------------------------------------------------------------
	void Awake () {
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);

		// Only OwnCard is checked; saveCardData always writes both keys together.
		if (PlayerPrefs.HasKey("OwnCard")) {
			ownCard = loadList("OwnCard");
			deckCard = loadList("DeckCard");
		} else {
			// 新規データ: 初期カードを各デッキに6枚ずつ
			for (int i = 0; i < DeckSetNum * CardSetNum; i++) {
				// i / 6 picks deck 0, 1 or 2 and sets that bit. For i = 7 this gives card 20 in
				// deck 1: 20 * 8 + 2 = 162.
				ownCard.Add(StartCardID[i] * 8 + (1 << (i / CardSetNum)));
				// Slot i points at list entry i, so the decks start as entries 0 to 5, 6 to 11 and
				// 12 to 17.
				deckCard.Add(i);
			}
			// The Save inside saveCardData writes these two keys along with the cards.
			PlayerPrefs.SetInt("Jewel", StartJewel);
			PlayerPrefs.SetString("PlayerName", "JWMaster");
			saveCardData();
		}
	}

	//==============================
	// 保存
	//==============================
	List<int> loadList(string key) {
		// Reads the comma-separated form that saveCardData writes.
		return new List<int>(Array.ConvertAll(PlayerPrefs.GetString(key).Split(','), int.Parse));
	}

	void saveCardData() {
		PlayerPrefs.SetString("OwnCard", string.Join(",", ownCard.ConvertAll(n => n.ToString()).ToArray()));
		PlayerPrefs.SetString("DeckCard", string.Join(",", deckCard.ConvertAll(n => n.ToString()).ToArray()));
		PlayerPrefs.Save();
	}

	void saveInt(string key, int value) {
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	//--------------------------------------------------------------------
	// 処理名: IsLanguageEnglish / FlipLanguageSetting
	// 処理概要: 英語設定の取得と切り替え（新規は日本語）
	//--------------------------------------------------------------------
	public bool IsLanguageEnglish() {
		// An unset key reads 0, so new data starts in Japanese.
		return PlayerPrefs.GetInt("English") == 1;
	}

	public void FlipLanguageSetting() {
		saveInt("English", IsLanguageEnglish() ? 0 : 1);
	}

	//--------------------------------------------------------------------
	// 処理名: ジュエル
	// 処理概要: 所持ジュエルの取得・加算・減算（不足時は-1を返し減らさない）と売却価格
	//--------------------------------------------------------------------
	public int GetPlayerJewel() {
		return PlayerPrefs.GetInt("Jewel");
	}

	public void AddPlayerJewel(int jewel) {
		saveInt("Jewel", GetPlayerJewel() + jewel);
	}

	public int ReducePlayerJewel(int jewel) {
		// Spending the whole balance is allowed and returns 0.
		if (GetPlayerJewel() < jewel) {
			return -1;
		}
		saveInt("Jewel", GetPlayerJewel() - jewel);
		return GetPlayerJewel();
	}

	public int SellJewelPrice(int rank) {
		return SellPrice[rank - 1];
	}

	//--------------------------------------------------------------------
	// 処理名: 所持カード
	// 処理概要: 所持数・上限・カードID・空き確認・追加・削除
	// 備考: 削除した番号より後ろは1つ詰まり、デッキのリスト番号も追従する
	//--------------------------------------------------------------------
	public int GetOwnCardNum() {
		return ownCard.Count;
	}

	public int GetOwnCardMaxNum() {
		return OwnCardMaxNum;
	}

	public int GetOwnCardID(int listNum) {
		// Dividing by 8 drops the deck bits: 162 / 8 = 20.
		return ownCard[listNum] / 8;
	}

	public bool IsOwnCardSpace(int num) {
		// 98 owned plus 2 fits; 99 owned plus 2 does not.
		return ownCard.Count + num <= OwnCardMaxNum;
	}

	/// <summary>
	/// When full, nothing is added and nothing reports it. A new card starts with no deck bits.
	/// </summary>
	public void SetOwnCardSpace(int cardID) {
		if (IsOwnCardSpace(1)) {
			ownCard.Add(cardID * 8);
			saveCardData();
		}
	}

	/// <summary>
	/// Entries after listNum move down by one, and deck slots pointing past it are lowered to
	/// match. A slot holding listNum itself is not changed.
	/// </summary>
	public void DeleteOwnCard(int listNum) {
		ownCard.RemoveAt(listNum);
		for (int i = 0; i < deckCard.Count; i++) {
			if (deckCard[i] > listNum) {
				deckCard[i]--;
			}
		}
		saveCardData();
	}

	//--------------------------------------------------------------------
	// 処理名: デッキ
	// 処理概要: デッキのカードID・所持リスト番号の取得と設定、デッキ所属状態
	// 備考: IsDeckCard の deckNum 3 は「いずれかのデッキ」
	//--------------------------------------------------------------------
	public int GetOwnDeckCardID(int deckNum, int deckPos) {
		return GetOwnCardID(GetOwnDeckCardListNum(deckNum, deckPos));
	}

	public int GetOwnDeckCardListNum(int deckNum, int deckPos) {
		// Deck 2, position 3 is index 15.
		return deckCard[deckNum * CardSetNum + deckPos];
	}

	public void SetOwnDeckCardListNum(int listNum, int deckNum, int deckPos) {
		// Only the slot changes; the card's deck bit is set separately by ChangeStatusDeckCard.
		deckCard[deckNum * CardSetNum + deckPos] = listNum;
		saveCardData();
	}

	public void ChangeStatusDeckCard(int listNum, int deckNum, bool flag) {
		// Changes only the deckNum bit; the card ID in the upper bits stays.
		ownCard[listNum] = flag ? (ownCard[listNum] | (1 << deckNum)) : (ownCard[listNum] & ~(1 << deckNum));
		saveCardData();
	}

	public bool IsDeckCard(int listNum, int deckNum) {
		// Mask 7 covers all three deck bits: 162 & 7 = 2, so that card is in deck 1 only.
		return (ownCard[listNum] & ((deckNum == DeckSetNum) ? 7 : (1 << deckNum))) != 0;
	}

	//--------------------------------------------------------------------
	// 処理名: UpdateFooterInfoCard / UpdateFooterInfoJewel
	// 処理概要: フッターの所持カード数（所持 / 上限）と所持ジュエル数を表示
	//--------------------------------------------------------------------
	public void UpdateFooterInfoCard() {
		// Needs the footer that MenuFrame builds in the current scene.
		GameObject.Find("InfoCardData").GetComponent<Text>().text = "" + GetOwnCardNum() + " / " + OwnCardMaxNum;
	}

	public void UpdateFooterInfoJewel() {
		GameObject.Find("InfoJewelData").GetComponent<Text>().text = "" + GetPlayerJewel();
	}

	//--------------------------------------------------------------------
	// 処理名: チュートリアル・リプレイ
	// 処理概要: チュートリアル段階の取得と保存、リプレイ種別（0:なし 1:バトル 2:召喚）
	//--------------------------------------------------------------------
	public int GetTutorialData() {
		// An unset key reads 0.
		return PlayerPrefs.GetInt("Tutorial");
	}

	public void SetTutorialData(int num) {
		saveInt("Tutorial", num);
	}

	public int GetReplayNumber() {
		return replayNumber;
	}

	public void SetReplayBattle() {
		replayNumber = 1;
	}

	public void SetReplaySummon() {
		replayNumber = 2;
	}

	//--------------------------------------------------------------------
	// 処理名: 動画広告
	// 処理概要: 視聴時刻の保存と、次の視聴までの残り時間（分・秒）
	//--------------------------------------------------------------------
	// 2000/1/1 からの経過秒
	int nowSecond() {
		// Uses the local clock. Only differences between two readings are used.
		return (int)(DateTime.Now - new DateTime(2000, 1, 1)).TotalSeconds;
	}

	public void SaveNowTime() {
		saveInt("AdsTime", nowSecond());
	}

	// 残り秒数（未視聴なら0、時計が戻っても待ち時間を超えない）
	int adsWaitTime() {
		// Watched at 1000 s and now 1600 s: 1000 + 1800 - 1600 = 1200 s left. Never watched reads
		// 0 and clamps to 0, and a clock set back is capped at 1800.
		return Mathf.Clamp(PlayerPrefs.GetInt("AdsTime") + AdsWaitMinute * 60 - nowSecond(), 0, AdsWaitMinute * 60);
	}

	public bool IsEnableAdsDisp() {
		return adsWaitTime() == 0;
	}

	public int GetAdsWaitMinute() {
		// With 1265 s left, this gives 21 and GetAdsWaitSecond gives 5.
		return adsWaitTime() / 60;
	}

	public int GetAdsWaitSecond() {
		return adsWaitTime() % 60;
	}

	//--------------------------------------------------------------------
	// 処理名: プレイヤー名・対戦成績
	// 処理概要: 名前の取得と保存、オンライン対戦の勝敗数
	//--------------------------------------------------------------------
	public string GetPlayerName() {
		return PlayerPrefs.GetString("PlayerName");
	}

	public void SavePlayerName(string name) {
		PlayerPrefs.SetString("PlayerName", name);
		PlayerPrefs.Save();
	}

	public int GetWinNum() { return PlayerPrefs.GetInt("Win"); }
	public int GetLoseNum() { return PlayerPrefs.GetInt("Lose"); }
	public int GetDrawNum() { return PlayerPrefs.GetInt("Draw"); }
	public void AddWinNum() { saveInt("Win", GetWinNum() + 1); }
	public void AddLoseNum() { saveInt("Lose", GetLoseNum() + 1); }
	public void AddDrawNum() { saveInt("Draw", GetDrawNum() + 1); }

	//--------------------------------------------------------------------
	// 処理名: ミッション
	// 処理概要: クリア状況の取得と保存
	// 備考: シリーズは前のシリーズの最終バトル（10）をクリアすると選択できる
	//--------------------------------------------------------------------
	public bool IsMissionClear(int area, int stage) {
		// The key is "Mission<area>-<stage>", for example "Mission2-10".
		return PlayerPrefs.GetInt("Mission" + area + "-" + stage) == 1;
	}

	public void SaveMissionClearData(int area, int stage) {
		saveInt("Mission" + area + "-" + stage, 1);
	}

	public bool IsMissionSelectDisp(int series) {
		// Series 1 and below always show. Series 3 needs "Mission2-10".
		return series <= 1 || IsMissionClear(series - 1, MissionStageNum);
	}

	//--------------------------------------------------------------------
	// 処理名: 次のバトル設定・スワイプ位置
	// 処理概要: オンライン対戦フラグ、参加人数、ラウンド数、リストのスクロール位置（保存しない）
	//--------------------------------------------------------------------
	public bool GetOnlineBattleFlag() { return onlineBattleFlag; }
	public void SetOnlineBattleFlag(bool flag) { onlineBattleFlag = flag; }
	public int GetBattlePlayerNum() { return battlePlayerNum; }
	public void SetBattlePlayerNum(int num) { battlePlayerNum = num; }
	public int GetBattleRoundNum() { return battleRoundNum; }
	public void SetBattleRoundNum(int num) { battleRoundNum = num; }

	public void SetSwipePosition(int slot, Vector3 pos) {
		// Only slots 0 and 1 exist; any other slot throws.
		swipePosition[slot] = pos;
	}

	public Vector3 LoadSwipePosition(int slot) {
		return swipePosition[slot];
	}
}
