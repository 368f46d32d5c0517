/*
 * Holds the card catalogue parsed from a CSV asset and the player's three six-card decks. It also
 * holds the battle decks, enemy model names, battle HP caps, jewel rate and mission choice, all in
 * one object kept across scene loads. Awake keeps the first instance, parses the CSV and copies
 * decks from PlayerData. Start then derives the battle decks from those player decks, so it
 * depends on Awake having run. Lookups take a position in the catalogue array, obtained from a
 * card ID through GetCardPos. Deck attributes are a majority vote over card attributes 3 to 5.
 */
using UnityEngine;

public class CardData : MonoBehaviour
{
	private const int DeckSetNum = 3;					// デッキ設定数
	private const int BattlePlayerNum = 3;				// バトル参加キャラ数
	private const int CardSetNum = 6;					// デッキ内カード枚数
	private const int AttributeNum = 3;					// 属性の数
	private const int CardDataNum = 422;				// カードデータ数
	
	public TextAsset charDataCsv;			// キャラデータCSVファイル

	/// <summary>
	/// Static, so it stays true for the whole run; any CardData created later destroys itself in
	/// Awake before loading anything.
	/// </summary>
	private static bool isCreated = false;	// 作成済みフラグ
	
	/// <summary>
	/// One CSV row, filled column by column in loadCharCsv. summon_all and summon_rare serve as
	/// draw weights in GetSummonCardID.
	/// </summary>
	public struct Card						// カード情報
	{
		public int card_id;
		public string image_id_r;
		public string name;
		public string name_read;
		public string sex;
		public int character_id;
		public int rank;
		public int atr;
		public int cost;
		public string command1;
		public string command2;
		public int com1_id;
		public int com1_target1;
		public int com1_num1;
		public int com1_target2;
		public int com1_num2;
		public int com2_id;
		public int com2_target1;
		public int com2_num1;
		public int com2_target2;
		public int com2_num2;
		public int summon_all;
		public int summon_rare;
		public string name_english;
		public string command1_english;
		public string command2_english;
	};
	
	/// <summary>
	/// Indexed [deck, slot]. It holds card IDs, not catalogue positions, and is filled from
	/// PlayerData by SetPlayerDeckData.
	/// </summary>
	private int[,] playerDeckData = new int[DeckSetNum, CardSetNum];											//ユーザーデッキ情報（カード）
	private int[] playerDeckAtr = new int[DeckSetNum];															//ユーザーデッキ情報（属性）
	
	/// <summary>
	/// Indexed [battle player, slot]. Start seeds row i from player deck i, which works because
	/// BattlePlayerNum and DeckSetNum are both 3.
	/// </summary>
	private int[,] battleDeckData = new int[BattlePlayerNum, CardSetNum];
	private int[] battleDeckAtr = new int[BattlePlayerNum];
	
	private string[] enemyModelName = new string[2];
	private int[] battlePlayerHpMax = new int[BattlePlayerNum];
	private int battleJewelRate;
	/// <summary>
	/// Slot 0 holds the area and slot 1 the stage, both written by SetMissionNum.
	/// </summary>
	private int[] battleMissionNum = new int[2];
	
	private Card[] cardData = new Card[CardDataNum];
	
	public enum SummonType {
		All,
		Rare,
	};
	
	private SummonType stype = SummonType.All;
	
	// Initialize
	private void Awake ()
	{
		// 2重起動防止
		if(!isCreated) {
			DontDestroyOnLoad(gameObject);
			isCreated = true;
		}
		else {
			Destroy(gameObject);
			return;
		}
		
		// カードデータCSVファイル読み込み
		loadCharCsv();
		
		// プレイヤーデータからプレイヤーのデッキ構成を読み込み
		SetPlayerDeckData();
	}
	
	// Use this for initialization
	void Start ()
	{
		stype = SummonType.All;
		
		// Needs playerDeckData, which Awake on this object has already filled.
		loadDefaultBattleDeckData();
		loadDefaultEnemyModel();
		loadBattlePlayerHpMax();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	//================================================
	//
	//	カードデータを取得
	//
	//================================================
	
	// カードIDからデータリストの何番かを取得
	public int GetCardPos (int cardNum)
	{
		// Linear scan over all 422 entries. With duplicate IDs the first match wins, and an
		// unknown ID returns -1.
		int cardPos = -1;
		
		for (int i = 0 ; i < CardDataNum ; i++) {
			if (cardData[i].card_id == cardNum) {
				cardPos = i;
				break;
			}
		}
		
		return cardPos;
	}
	
	// カードIDから属性を取得
	public string GetCardAtr (int cardPos)
	{
		bool englishFlag = GameObject.Find("PlayerData").GetComponent<PlayerData>().IsLanguageEnglish();
		string cardAtr = string.Empty;
		
		// Only attributes 3, 4 and 5 have names; any other value returns an empty string. The
		// language flag is re-read from PlayerData on every call.
		switch (cardData[cardPos].atr) {
			case 3:
				cardAtr = englishFlag ? "Eichi" : "叡智";
				break;
			case 4:
				cardAtr = englishFlag ? "Shinpi" : "神秘";
				break;
			case 5:
				cardAtr = englishFlag ? "Yuuai" : "友愛";
				break;
		}
		
		return cardAtr;
	}
	
	// カードIDから属性を取得
	public int GetCardAtrInt (int cardPos)
	{
		return cardData[cardPos].atr;
	}
	
	// カードIDからレアリティを取得
	public int GetCardRankInt (int cardPos)
	{
		return cardData[cardPos].rank;
	}
	
	// カードIDからレアリティを取得
	public string GetCardRank (int cardPos)
	{
		// Ranks 1 to 6 have names; any other rank keeps "-".
		string cardRank = "-";
		
		switch (cardData[cardPos].rank) {
			case 1:
				cardRank = "NORMAL";
				break;
			case 2:
				cardRank = "NORMAL+";
				break;
			case 3:
				cardRank = "RARE";
				break;
			case 4:
				cardRank = "RARE+";
				break;
			case 5:
				cardRank = "SUPER RARE";
				break;
			case 6:
				cardRank = "SUPER RARE+";
				break;
			default:
				cardRank = "-";
				break;
		}
		
		return cardRank;
	}
	
	// カードIDからコストを取得
	public int GetCardCost (int cardPos)
	{
		return cardData[cardPos].cost;
	}
	
	// カードIDからカード名を取得
	public string GetCardName (int cardPos)
	{
		return GameObject.Find("PlayerData").GetComponent<PlayerData>().IsLanguageEnglish() ? cardData[cardPos].name_english : cardData[cardPos].name;
	}
	
	// カードIDからカードIDを取得
	public int GetCardID (int cardPos)
	{
		return cardData[cardPos].card_id;
	}
	
	// カードIDからイメージIDを取得
	public string GetCardImageID (int cardPos)
	{
		return cardData[cardPos].image_id_r;
	}
	
	// カードIDからコマンド名を取得
	public string GetCardCommand (int cardPos,int comNum)
	{
		bool englishFlag = GameObject.Find("PlayerData").GetComponent<PlayerData>().IsLanguageEnglish();
		
		// Any comNum other than 1 selects the second command, so 0 or 3 behave like 2.
		if (comNum == 1) {
			return englishFlag ? cardData[cardPos].command1_english : cardData[cardPos].command1;
		} else {
			return englishFlag ? cardData[cardPos].command2_english : cardData[cardPos].command2;
		}
	}
	
	// カードIDからコマンドIDを取得
	public int GetCardCommandID (int cardPos,int comNum)
	{
		if (comNum == 1) {
			return cardData[cardPos].com1_id;
		} else {
			return cardData[cardPos].com2_id;
		}
	}
	
	// カードIDから対象を取得
	public int GetCardCommandTarget (int cardPos,int comNum,int tarNum)
	{
		// Both selectors work the same way: 1 picks the first field and any other value the
		// second.
		if (comNum == 1) {
			if (tarNum == 1) {
				return cardData[cardPos].com1_target1;
			} else {
				return cardData[cardPos].com1_target2;
			}
		} else {
			if (tarNum == 1) {
				return cardData[cardPos].com2_target1;
			} else {
				return cardData[cardPos].com2_target2;
			}
		}
	}
	
	// カードIDから数値を取得
	public int GetCardCommandNumber (int cardPos,int comNum,int numNum)
	{
		// Same selection rule as GetCardCommandTarget.
		if (comNum == 1) {
			if (numNum == 1) {
				return cardData[cardPos].com1_num1;
			} else {
				return cardData[cardPos].com1_num2;
			}
		} else {
			if (numNum == 1) {
				return cardData[cardPos].com2_num1;
			} else {
				return cardData[cardPos].com2_num2;
			}
		}
	}
	
	// デッキ番号からデッキのコストを取得
	public int GetDeckCost (int deckNum)
	{
		int deckCost = 0;
		int cardPos;
		
		// Each slot holds a card ID, which is converted to a catalogue position before its cost is
		// added; all six slots are summed.
		for (int i = 0 ; i < CardSetNum ; i++) {
			cardPos = GetCardPos(GetDeckCardID(deckNum,i));
			deckCost += cardData[cardPos].cost;
		}
		
		return deckCost;
	}
	
	// デッキ番号からデッキの属性を取得
	public string GetDeckAtr (int deckNum)
	{
		bool englishFlag = GameObject.Find("PlayerData").GetComponent<PlayerData>().IsLanguageEnglish();
		int deckAtr = GetDeckAtrInt(deckNum);
		string deckAtrStr = string.Empty;
		
		switch (deckAtr) {
			case 3:
				deckAtrStr = englishFlag ? "Eichi" : "叡智";
				break;
			case 4:
				deckAtrStr = englishFlag ? "Shinpi" : "神秘";
				break;
			case 5:
				deckAtrStr = englishFlag ? "Yuuai" : "友愛";
				break;
		}
		
		return deckAtrStr;
	}
	
	// デッキ番号からデッキの属性を取得
	public int GetDeckAtrInt (int deckNum)
	{
		int[] atrNum = new int[AttributeNum];
		int cardPos;
		int deckAtr;
		
		// atr - 3 maps attributes 3, 4 and 5 to counters 0, 1 and 2, so every card in the deck
		// must have an attribute in that range.
		for (int i = 0 ; i < CardSetNum ; i++) {
			cardPos = GetCardPos(GetDeckCardID(deckNum,i));
			deckAtr = cardData[cardPos].atr;
			atrNum[deckAtr - 3]++;
		}
		
		// Picks the largest count, with ties going to the lower attribute. Example: counts {1, 3,
		// 2}: 1 >= 3 is false so 1 is kept, then 3 >= 2 keeps 1, returning 4. Counts {2, 2, 2}
		// return 3.
		int maxAtr = (atrNum[0] >= atrNum[1]) ? 0 : 1;
		maxAtr = (atrNum[maxAtr] >= atrNum[2]) ? maxAtr : 2;
		
		return maxAtr + 3;
	}
	
	// デッキ番号からデッキの属性を取得
	public int GetOnlineBattleDeckAtrInt (int[,] deckData, int plNum)
	{
		int[] atrNum = new int[AttributeNum];
		int cardPos;
		int deckAtr;
		
		for (int i = 0 ; i < CardSetNum ; i++) {
			// Same vote as GetDeckAtrInt, but over row plNum of a caller-supplied [player, slot]
			// array of card IDs.
			cardPos = GetCardPos(deckData[plNum,i]);
			deckAtr = cardData[cardPos].atr;
			atrNum[deckAtr - 3]++;
		}
		
		int maxAtr = (atrNum[0] >= atrNum[1]) ? 0 : 1;
		maxAtr = (atrNum[maxAtr] >= atrNum[2]) ? maxAtr : 2;
		
		return maxAtr + 3;
	}
	
	//================================================
	//
	//	プレイヤーデッキ情報を取得・設定
	//
	//================================================
	
	// プレイヤーデッキ情報設定
	public void SetPlayerDeckAttribute (int atrNum, int deckNum)
	{
		playerDeckAtr[deckNum] = atrNum;
	}
	
	// プレイヤーデッキ情報取得（カードID）
	public int GetDeckCardID (int deckNum, int deckPos)
	{
		return playerDeckData[deckNum, deckPos];
	}
	
	// プレイヤーデッキ情報設定（カードID）
	public void SetDeckCardID (int cardID, int deckNum, int deckPos, int orgListNum, int targetListNum)
	{
		// The slot is written first. PlayerData then receives the owned-list entry for the slot,
		// and ChangeStatusDeckCard is called with false for orgListNum before true for
		// targetListNum. When both numbers are equal, the true call therefore comes last.
		playerDeckData[deckNum, deckPos] = cardID;
		
		PlayerData pd = GameObject.Find("PlayerData").GetComponent<PlayerData>();
		pd.SetOwnDeckCardListNum(targetListNum, deckNum, deckPos);
		
		pd.ChangeStatusDeckCard(orgListNum, deckNum, false);
		pd.ChangeStatusDeckCard(targetListNum, deckNum, true);
	}
	
	// プレイヤーデッキ情報を取得
	public void SetPlayerDeckData ()
	{
		PlayerData pd = GameObject.Find("PlayerData").GetComponent<PlayerData>();
	
		for(int i = 0;i < DeckSetNum;i++) {
			for(int j = 0;j < CardSetNum;j++) {
				playerDeckData[i,j] = pd.GetOwnDeckCardID(i,j);
			}
			// Runs after the six IDs of deck i are copied, because GetDeckAtrInt reads them back
			// through GetDeckCardID.
			SetPlayerDeckAttribute(GetDeckAtrInt(i),i);
		}
	}
	
	//================================================
	//
	//	CSVファイル読み込み
	//
	//================================================
	
	// キャラデータCSV読み込み
	private void loadCharCsv ()
	{
		char[] delimiterChars = { '\r', '\n' }; // 区切り文字列
		// Empty entries are dropped, so CRLF and LF files both line up one row per card.
		string[] logDatas = charDataCsv.text.Split (delimiterChars, System.StringSplitOptions.RemoveEmptyEntries); // 1行ごとをdatas配列に格納
			
		string[] charData;
		
		// 各行のスプリット
		for (int i = 0 ; i < CardDataNum ; i++) {
			// Only the first CardDataNum lines are read, so the asset needs at least 422 non-empty
			// lines, and its first line is parsed as data rather than a header. Every comma splits
			// a field, so no field may contain one, and each row needs 26 columns.
			charData = logDatas[i].Split (',');
				
			// int.Parse throws on a blank or non-numeric cell, which ends loading at that row.
			cardData[i].card_id = int.Parse(charData[0]);
			cardData[i].image_id_r = charData[1];
			cardData[i].name = charData[2];
			cardData[i].name_read = charData[3];
			cardData[i].sex = charData[4];
			cardData[i].character_id = int.Parse(charData[5]);
			cardData[i].rank = int.Parse(charData[6]);
			cardData[i].atr = int.Parse(charData[7]);
			cardData[i].cost = int.Parse(charData[8]);
			cardData[i].command1 = charData[9];
			cardData[i].command2 = charData[10];
			cardData[i].com1_id = int.Parse(charData[11]);
			cardData[i].com1_target1 = int.Parse(charData[12]);
			cardData[i].com1_num1 = int.Parse(charData[13]);
			cardData[i].com1_target2 = int.Parse(charData[14]);
			cardData[i].com1_num2 = int.Parse(charData[15]);
			cardData[i].com2_id = int.Parse(charData[16]);
			cardData[i].com2_target1 = int.Parse(charData[17]);
			cardData[i].com2_num1 = int.Parse(charData[18]);
			cardData[i].com2_target2 = int.Parse(charData[19]);
			cardData[i].com2_num2 = int.Parse(charData[20]);
			cardData[i].summon_all = int.Parse(charData[21]);
			cardData[i].summon_rare = int.Parse(charData[22]);
			cardData[i].name_english = charData[23];
			cardData[i].command1_english = charData[24];
			cardData[i].command2_english = charData[25];
		}
	}
	
	//================================================
	//
	//	プレイヤーデッキ情報を取得・設定
	//
	//================================================
	
	// プレイヤーデッキ情報設定
	public void SetBattleDeckAttribute (int atrNum, int plNum)
	{
		battleDeckAtr[plNum] = atrNum;
	}
	
	// プレイヤーデッキ情報取得（属性）
	public int GetBattleDeckAttribute (int plNum)
	{
		return battleDeckAtr[plNum];
	}
	
	// プレイヤーデッキ情報設定（カードID）
	public void SetBattleDeckCardID (int cardID, int plNum, int deckPos)
	{
		battleDeckData[plNum, deckPos] = cardID;
	}
	
	// プレイヤーデッキ情報取得（カードID）
	public int GetBattleDeckCardID (int plNum, int deckPos)
	{
		PlayerData pd = GameObject.Find("PlayerData").GetComponent<PlayerData>();
		// In an online battle the decks come from NetworkManager and battleDeckData is not read.
		if(pd.GetOnlineBattleFlag()) {
			NetworkManager n = GameObject.Find("NetworkManager").GetComponent<NetworkManager>();
			return n.GetBattleDeckCardID(plNum, deckPos);
		}
		
		return battleDeckData[plNum, deckPos];
	}
	
	// プレイヤーデッキ情報取得（属性）
	public int GetBattleDeckAtrInt (int plNum)
	{
		int[] atrNum = new int[AttributeNum];
		int cardPos;
		int deckAtr;
		
		for (int i = 0 ; i < CardSetNum ; i++) {
			// Reads through GetBattleDeckCardID, so in an online battle the vote uses the
			// networked decks.
			cardPos = GetCardPos(GetBattleDeckCardID(plNum,i));
			deckAtr = cardData[cardPos].atr;
			atrNum[deckAtr - 3]++;
		}
		
		int maxAtr = (atrNum[0] >= atrNum[1]) ? 0 : 1;
		maxAtr = (atrNum[maxAtr] >= atrNum[2]) ? maxAtr : 2;
		
		return maxAtr + 3;
	}
	
	// 属性番号から属性の名前を取得
	public string GetDeckAtrString (int atrNum)
	{
		bool englishFlag = GameObject.Find("PlayerData").GetComponent<PlayerData>().IsLanguageEnglish();
		string deckAtrStr = string.Empty;
		
		switch (atrNum) {
			case 3:
				deckAtrStr = englishFlag ? "Eichi" : "叡智";
				break;
			case 4:
				deckAtrStr = englishFlag ? "Shinpi" : "神秘";
				break;
			case 5:
				deckAtrStr = englishFlag ? "Yuuai" : "友愛";
				break;
		}
		
		return deckAtrStr;
	}
	
	//================================================
	//
	//	デフォルトカード情報
	//
	//================================================
	
	// バトル情報デフォルト設定
	private void loadDefaultBattleDeckData ()
	{
		for(int i = 0;i < BattlePlayerNum;i++) {
			for (int j = 0 ; j < CardSetNum ; j++) {
				battleDeckData[i, j] = playerDeckData[i, j];
			}
			// The attribute is computed after the row is copied, because GetBattleDeckAtrInt reads
			// the row back.
			SetBattleDeckAttribute(GetBattleDeckAtrInt(i),i);
		}
	}
	
	//================================================
	//
	//	ガチャ情報
	//
	//================================================
	
	// 使用する枠を設定
	public void SetCommonType (int typeNum)
	{
		// Accepts 1 for All and 2 for Rare; other values leave the type unchanged. GetCommonType
		// reports 0 and 1 instead, the same codes GetSummonCardID takes.
		switch(typeNum) {
			case 1:
				stype = SummonType.All;
				break;
			case 2:
				stype = SummonType.Rare;
				break;
		}
	}
	
	// 使用する枠を取得
	public int GetCommonType ()
	{
		switch(stype) {
			case SummonType.All:
				return 0;
			case SummonType.Rare:
				return 1;
		}
		return -1;
	}
	
	// ガチャにより決定されたカードを取得
	public int GetSummonCardID (int summonType)
	{
		// 排出率
		int[] summonAllRate = {400, 240, 200, 120, 28, 12};
		int[] summonRareRate = {720, 200, 56, 24};
		
		int summonRandom;
		int rate;
		int rank;
		
		// Each rate table sums to 1000 (400+240+200+120+28+12 and 720+200+56+24), so a roll in
		// 0..999 lands in exactly one band. Example: a roll of 650 with type 0 passes the bands
		// ending at 400 and 640 and gives rank 3. With type 1 it falls in the first band, below
		// 720, which is also rank 3.
		summonRandom = Random.Range(0, 1000);
		rate = 0;
		rank = 0;
		
		switch(summonType) {
			case 0:
				for (int i = 0 ; i < 6 ; i++) {
					if (rate <= summonRandom && summonRandom < rate + summonAllRate[i]) {
						rank = i + 1;
						break;
					}
					rate += summonAllRate[i];
				}
				break;
			case 1:
				for (int i = 0 ; i < 4 ; i++) {
					if (rate <= summonRandom && summonRandom < rate + summonRareRate[i]) {
						// The rare table covers ranks 3 to 6 only, hence the +3 offset.
						rank = i + 3;
						break;
					}
					rate += summonRareRate[i];
				}
				break;
		}
		
		summonRandom = 0;
		rate = 0;
		
		// Second stage: a weighted draw among cards of the chosen rank, using summon_all for type
		// 0 and summon_rare for type 1. Example: weights 5, 3 and 2 total 10. A roll of 6 passes
		// band 0..4 and lands in 5..7, returning the second card.
		switch(summonType) {
			case 0:
				for(int i = 0;i < CardDataNum;i++) {
					if(cardData[i].rank == rank) {
						rate += cardData[i].summon_all;
					}
				}
				
				// Integer Random.Range excludes the upper bound, so the roll runs 0..rate-1 and a
				// card with weight 0 is never drawn.
				summonRandom = Random.Range(0, rate);
				rate = 0;
				for(int i = 0;i < CardDataNum;i++) {
					if(cardData[i].rank == rank) {
						if(rate <= summonRandom && summonRandom < rate + cardData[i].summon_all) {
							return cardData[i].card_id;
						}
						rate += cardData[i].summon_all;
					}
				}
				break;
			case 1:
				for(int i = 0;i < CardDataNum;i++) {
					if(cardData[i].rank == rank) {
						rate += cardData[i].summon_rare;
					}
				}
				
				summonRandom = Random.Range(0, rate);
				rate = 0;
				for(int i = 0;i < CardDataNum;i++) {
					if(cardData[i].rank == rank) {
						if(rate <= summonRandom && summonRandom < rate + cardData[i].summon_rare) {
							return cardData[i].card_id;
						}
						rate += cardData[i].summon_rare;
					}
				}
				break;
		}
		
		// Reached only when no card was returned, for example with a summonType other than 0 or 1.
		return -1;
	}
	
	//================================================
	//
	//	敵データ情報
	//
	//================================================
	
	// 敵モデル情報設定
	public void SetEnemyModelName (string modelName, int enemyNum)
	{
		enemyModelName[enemyNum] = modelName;
	}
	
	// 敵モデル情報取得
	public string GetEnemyModelName (int enemyNum)
	{
		return enemyModelName[enemyNum];
	}
	
	// 敵モデル情報設定
	private void loadDefaultEnemyModel ()
	{
		enemyModelName[0] = "samurai_a_PF";
		enemyModelName[1] = "zippermouth_a_PF";
	}
	
	// プレイヤー体力最大値
	// プレイヤー体力最大値設定
	public void SetBattlePlayerHpMax (int maxHp, int battlePlayerNum)
	{
		battlePlayerHpMax[battlePlayerNum] = maxHp;
	}
	
	// プレイヤー体力最大値を取得
	public int GetBattlePlayerHpMax (int battlePlayerNum)
	{
		return battlePlayerHpMax[battlePlayerNum];
	}

	// プレイヤー体力最大値設定
	private void loadBattlePlayerHpMax ()
	{
		// Each of the three battle players gets a cap of 100 until SetBattlePlayerHpMax changes
		// it.
		battlePlayerHpMax[0] = 100;
		battlePlayerHpMax[1] = 100;
		battlePlayerHpMax[2] = 100;
	}
	
	//================================================
	//
	//	バトル報酬
	//
	//================================================
	
	//ジュエルの倍率を設定
	public void SetBattleJewelRate (int jewelRate)
	{
		battleJewelRate = jewelRate;
	}
	
	//ジュエルの倍率を取得
	public int GetbattleJewelRate ()
	{
		return battleJewelRate;
	}
	
	//================================================
	//
	//	ミッション
	//
	//================================================
	
	//ミッション番号を設定
	public void SetMissionNum (int areaNum, int stageNum)
	{
		battleMissionNum[0] = areaNum;
		battleMissionNum[1] = stageNum;
	}
	
	//エリア番号を取得
	public int GetMissionArea ()
	{
		return battleMissionNum[0];
	}
	
	//ステージ番号を取得
	public int GetMissionStage ()
	{
		return battleMissionNum[1];
	}
}
