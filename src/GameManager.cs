/*
 * Runs one card battle as a per-frame state machine: Update switches on status, and each state
 * does its one-time setup while actionStart is true, then counts timer or polls until it moves on.
 * A turn passes through NetworkSync, CardShuffle, CardSet, CardTap, CardDisp and CardAction. From
 * CardTap onward, the public callbacks cardTapEnd, cardDispEnd and battleTurnEnd set status and
 * rearm actionStart. BattleRoundEnd leads to RoundEnd, and from there either to the next round or
 * to BattleEnd, where results are shown and a tap leaves the scene. Online play sends card picks,
 * draw counts and win points through NetworkManager RPCs and polls it for the replies.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

/// <summary> バトル全体を制御する </summary>

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Phases dispatched by Update. Within a turn the usual path is NetworkSync, CardShuffle,
	/// CardSet, CardTap, CardDisp, CardAction. RoundEnd, GetWinPoint and BattleEnd close rounds and
	/// the battle. NetworkDisconnected replaces whatever was running once SetNetworkDisconnected is
	/// called.
	/// </summary>
	public enum Status { // 各種状態を管理
		RoundStart,
		NetworkSync,
		CardShuffle,
		CardSet,
		CardTap,
		CardDisp,
		CardAction,
		RoundEnd,
		GetWinPoint,
		BattleEnd,
		NetworkDisconnected
	}

	private Status status;
	/// <summary>
	/// Shared by all states: true means the current state has yet to run its one-time setup. Most
	/// transitions set it back to true before changing status.
	/// </summary>
	bool actionStart;                       // 動作開始フラグ
	/// <summary>
	/// Seconds counted by whichever state is waiting; states zero it as they finish, so the next
	/// wait starts from 0.
	/// </summary>
	float timer;                            // 時間カウント
	/// <summary>
	/// Index 0 to CardSetNum-1 of the chosen card, or -1 while no card has been chosen this turn.
	/// </summary>
	int cardNumber;                         // 選ばれたカード番号
	/// <summary>
	/// Set once a pick is accepted, so later taps or CPU picks in the same turn are ignored.
	/// </summary>
	bool cardChoice;// カードが選ばれたかどうかの確認
	/// <summary>
	/// Whose turn it is. Offline, 0 is the local player and 1 or 2 a CPU monster; online, 0 is the
	/// server side and 1 the client.
	/// </summary>
	int playerNum;// プレイヤー番号
	int startPlayerNum;// 先行プレイヤー番号
	public GameObject CardPlayerPrefab; // カードボタン
	public GameObject CardEnemyPrefab; // 敵カードボタン
	Text message;
	private const float CardSetTime = 0.36f;         // カード生成にかける時間
	private const int CardSetNum = 6;                // カード配置数
	private const float CardChoiceTime = 0.48f;	// カード選択にかかる時間
	int roundNum;// バトルラウンド数
	/// <summary>
	/// Only a default; Start replaces it with the round count from PlayerData.
	/// </summary>
	int RoundMaxNum = 3;// 最大ラウンド数
	private const float RoundStartTextDispTime = 1.2f;
	private const float FightTextDispTime = 0.8f;
	/// <summary>
	/// Pause with the round result shown before the next round or the final result.
	/// </summary>
	private const float RoundEndBlankTime = 4f;
	int cardSetCount;// カード引いた回数
	/// <summary>
	/// Sum of round points, added in RoundEnd. Offline, a total of 9 qualifies for the mission
	/// clear bonus.
	/// </summary>
	int winningPoint;// バトル勝利数カウント
	private const float BattleEndTapWaitTime = 1f;
	private const int ClearBonusRate = 5;
	private const int TurnBonusNum = 3;
	private const int TurnBonusRate = 5;

	BattleManager battle;				// バトル管理ゲームオブジェクト参照用
	CardData cd;
	PlayerData pd;
	NetworkManager nm;

	/// <summary>
	/// Seconds NetworkSync waits for the peer before declaring the link lost.
	/// </summary>
	private const float NetworkDisconnectTime = 15f;
	/// <summary>
	/// Reference width used to scale card target x positions to the real Screen.width.
	/// </summary>
	private const float screenW = 800.0f;
	private const float screenH = 480.0f;

	/// <summary>
	/// All player 0 cards spawn at this x and y. Card i then moves to x = 346 + (5 - i) * -72, so
	/// card 0 ends at -14 and card 5 stays at 346, before screen scaling.
	/// </summary>
	private const float Card1SetP_X = 346f;                  // 位置
	private const float Card1SetP_GapX = -72f;              // 位置をずらす間隔
	private const float Card1SetP_Y = -181.4f; 
	/// <summary>
	/// Opponent cards mirror player 0's layout in the upper row: card i moves to -346 + (5 - i) *
	/// 72, from 14 for card 0 to -346 for card 5.
	/// </summary>
	private const float Card2SetP_X = -346f;                  // 位置
	private const float Card2SetP_GapX = 72f;              // 位置をずらす間隔
	private const float Card2SetP_Y = 181.4f; 

	/// <summary>
	/// Display names of the two online slots (0 server, 1 client), filled in Start.
	/// </summary>
	string[] battlePlayerName = new string[2];


	/// <summary>
	/// Called at battle start and again before each later round, once RoundEnd has passed.
	/// </summary>
	void initBattleData(){
		setPlayerNum();
		battle.SetBattlePlayer();
		battle.SetEnemyModel();
	}

	void setPlayerNum(){
		int totalPlayerNum = pd.GetBattlePlayerNum();
		// Rotates the first attacker by round. With 3 rounds and 2 players, round 1 gives
		// (3+1-1)%2 = 1, round 2 gives 0 and round 3 gives 1.
		playerNum = (pd.GetBattleRoundNum() + GetRoundNum() - 1) % totalPlayerNum;
		startPlayerNum = playerNum;
	}

	public int GetStartPlayerNum(){
		return startPlayerNum;
	}

	/// <summary>
	/// Resets per-turn state. True shows the round banner first, while false goes straight to
	/// network sync for the next turn. The label reads the turn number from BattleManager at this
	/// moment.
	/// </summary>
	void initTurnData(bool roundStartFlag){
		actionStart = true;
		timer = 0f;
		cardNumber = -1;
		cardChoice = false;
		if(roundStartFlag)
			status = Status.RoundStart;
		else
			status = Status.NetworkSync;
		GameObject InfoTurn = GameObject.Find("InfoTurn");
		InfoTurn.GetComponent<Text>().text = "ROUND "+roundNum+"  TURN "+battle.GetTurnNum();
	}

	// 初期化をおこなう
	void Awake() {
		// Each object is looked up by name. If one is absent, Find returns null and the
		// GetComponent call on it throws.
		message = GameObject.Find ("Info").GetComponent<Text> ();    // 説明ラベルを参照
		pd = GameObject.Find ("PlayerData").GetComponent<PlayerData> ();
		cd = GameObject.Find ("CardData").GetComponent<CardData> ();
		nm = GameObject.Find ("NetworkManager").GetComponent<NetworkManager> ();
		battle = GetComponent<BattleManager>();       // バトル管理ゲームオブジェクト参照
	}


	// 最初に動作する
	void Start () {
		if(pd.GetOnlineBattleFlag())
			SingletonMonoBehavior<AudioManager>.Instance.PlayBGM("Bender", true, 0.4f);
		else
			SingletonMonoBehavior<AudioManager>.Instance.PlayBGM("GreenStage", true, 0.4f);

		// A player named exactly JWMaster gets the slot number plus one appended, so slot 0 shows
		// JWMaster1 and slot 1 JWMaster2. Other names stay as given.
		for(int i=0; i<2; i++){
			battlePlayerName[i] = nm.GetPlayerName(i);
			if(battlePlayerName[i] == "JWMaster"){
				battlePlayerName[i] = "JWMaster"+(i+1);
			}
		}
		RoundMaxNum =  pd.GetBattleRoundNum();
		// Seeds Unity's random generator from the NetworkManager value. The CPU's card picks in
		// CardTap draw from this generator.
		UnityEngine.Random.seed = nm.GetRandomSeed();
		roundNum = 1;
		winningPoint = 0;
		cardSetCount = 0;
		battle.LoadDeckImage();
		battle.CameraSet();
		initBattleData();
		// Enters RoundStart, so round 1 opens with its banner.
		initTurnData(true);
		recordingStart();
	}


	// フレーム更新
	void Update () {
		switch (status) {
		case Status.RoundStart:						// ラウンド開始
			if (actionStart) {
				// ラウンド開始テキスト表示
				GameObject RoundTextBack = GameObject.Find ("RoundTextBack");
				RoundTextBack.GetComponent<Image>().enabled = true;
				GameObject RoundText = GameObject.Find ("RoundText");
				Text uitext = RoundText.GetComponent<Text> ();
				uitext.text = "ROUND "+roundNum;
				uitext.enabled = true;
				actionStart = false;
			} else {
				timer += Time.deltaTime;
				// The banner shows "ROUND n" up to RoundStartTextDispTime, then "FIGHT!" for
				// FightTextDispTime, then it is hidden and play moves on.
				if (timer > RoundStartTextDispTime + FightTextDispTime) {
						GameObject roundtext = GameObject.Find ("RoundText");
						roundtext.GetComponent<Text> ().enabled = false;
						GameObject RoundTextBack = GameObject.Find ("RoundTextBack");
						RoundTextBack.GetComponent<Image>().enabled = false;
					timer = 0f;
					actionStart = true;
					// Hides the banner and shows the turn label before the first sync.
					status = Status.NetworkSync;
					GameObject InfoTurn = GameObject.Find ("InfoTurn");
					InfoTurn.GetComponent<Text>().enabled = true;
				} else if (timer > RoundStartTextDispTime) {
					Text uitext = GameObject.Find ("RoundText").GetComponent<Text> ();
					uitext.text = "FIGHT!";
					// スタートテキスト表示
				}

			}
			break;

		case Status.NetworkSync:
			if (actionStart) {
				// Online: sends this side's id (0 server, 1 client), attacker and draw count, then
				// waits on later frames until NetworkManager reports sync.
				if(pd.GetOnlineBattleFlag()){
					NetworkView nv = nm.GetComponent<NetworkView>();
					int id = Network.isServer ? 0 : 1;
					nv.RPC("SetCardSetCount", RPCMode.AllBuffered, id, playerNum, cardSetCount);
					message.text = pd.IsLanguageEnglish()?"synchronize the network":"ネットワーク同期中…";
					actionStart = false;
				}else{
					timer = 0f;
					actionStart = true;
					status = Status.CardShuffle;
				}
			} else {
				if(pd.GetOnlineBattleFlag()){
					if(nm.IsCardSetCountSync()){
						timer = 0f;
						actionStart = true;
						status = Status.CardShuffle;
					}else{
						// If no sync arrives within NetworkDisconnectTime (15 s), the online
						// battle ends.
						timer += Time.deltaTime;
						if (timer > GameManager.NetworkDisconnectTime) {
							SetNetworkDisconnected();
						}
					}
				}
			}
			break;
		case Status.CardShuffle:					// カードシャッフル
			// When BattleManager reports the battle over between turns, BattleRoundEnd(false)
			// closes the round without the result banner and without advancing roundNum.
			if(battle.IsBattleEnd()){
				BattleRoundEnd(false);
			}else{
				battle.ShuffleDeck ();
				status = Status.CardSet;
			}
			break;

		case Status.CardSet:						// カード配置
			if(battle.IsBattleEnd()){
				BattleRoundEnd(false);
			}else{
				// Lays out the attacker's six cards once, then waits 0.5 s before taps are taken.
				if (actionStart) {
					cardSet (playerNum, CardSetTime);
					// Counts draws over the whole battle; NetworkSync sends this value to the
					// peer.
					cardSetCount ++;
					SingletonMonoBehavior<AudioManager>.Instance.PlaySE("attackPlayer", 0.4f);
					actionStart = false;
				} else {
					timer += Time.deltaTime;
					if (timer > 0.5f) {
						timer = 0f;
						status = Status.CardTap;
					}
				}
			}
			break;

		case Status.CardTap:						// カード選択
			// A card is already chosen, so the state waits for cardTapEnd to move on to CardDisp.
			if(cardChoice){
				
			}else{
				if(pd.GetOnlineBattleFlag()){
					// Online picks arrive only through NetworkManager, including this side's own
					// pick broadcast by cardNumSet; -1 means none yet.
					cardNumber = nm.GetCardNumber(playerNum, Network.isServer);
					if(cardNumber != -1){
						cardChoice = true;
						cardNumSetAction();
					}
				}else{
					// バトルがCPU対戦の場合
					if (!(pd.GetOnlineBattleFlag()) && playerNum != 0) {
						timer += Time.deltaTime;
						if (timer > CardChoiceTime) {
							cardNumSet (UnityEngine.Random.Range (0, CardSetNum), playerNum);
							timer = 0f;
						}
					}
				}
			}

			break;

		case Status.CardDisp:						// カード発動
			// Starts the card display on the attacker's panel; cardDispEnd later moves on to
			// CardAction.
			if(actionStart){
				cardDispActionSet (playerNum, cardNumber);
				actionStart = false;
				SingletonMonoBehavior<AudioManager>.Instance.PlaySE("cardDisp", 0.6f);
			}
			break;

		case Status.CardAction:						// 攻撃処理
			if(actionStart){
				// BattleManager runs the attack; the turn ends when battleTurnEnd is called.
				battle.AttackStart(playerNum);
				actionStart = false;
			}else{
			}
			break;
			
		case Status.RoundEnd:						// ラウンド終了
			if (actionStart) {
				// Waits RoundEndBlankTime (4 s) with the result text up, then clears the models
				// and text and adds the round's points.
				timer += Time.deltaTime;
				if(timer > GameManager.RoundEndBlankTime){
					battle.DestroyAllModel();
					eraseRoundEndText();
					winningPoint += battle.GetWinningPoint ();
					// BattleRoundEnd(true) has already incremented roundNum, so after round 3 of 3
					// it is 4 and the battle ends. After BattleRoundEnd(false) it was not
					// incremented, and the same round number starts again.
					if(roundNum > RoundMaxNum){
						SingletonMonoBehavior<AudioManager>.Instance.StopBGM();
						SingletonMonoBehavior<AudioManager>.Instance.PlayBGM("GreenStage_15", false, 0.4f);
						timer = 0f;
						status = Status.BattleEnd;
						// Online, the total is sent and GetWinPoint waits for both sides' totals
						// before showing results.
						if(pd.GetOnlineBattleFlag()){
							NetworkView nv = nm.GetComponent<NetworkView>();
							int id = Network.isServer ? 0 : 1;
							nv.RPC("SetWinningPoint", RPCMode.AllBuffered, id, winningPoint);
							status = Status.GetWinPoint;
						}else{
							status = Status.BattleEnd;
						}
					}else{
						// Starts the next round from its banner.
						initBattleData();
						initTurnData(true);
					}
				}
			}else{
			}
			break;

		case Status.GetWinPoint:					// 全プレイヤーの勝ち点が揃うのを待つ
			// A slot counts as missing while NetworkManager returns -1 for it; this state has no
			// timeout.
			bool allPointSet = true;
			for(int i=0; i<2; i++){
				if(nm.GetWinningPoint(i) == -1){
					allPointSet = false;
					break;
				}
			}
			if(allPointSet){
				status = Status.BattleEnd;
			}
			break;

		case Status.BattleEnd:						// バトル終了
			// Runs once: hides the turn and info labels and builds the result text. Later frames
			// wait for a tap.
			if (actionStart) {
				string bonusInfo = string.Empty;
				GameObject turnInfo = GameObject.Find ("InfoTurn");
				Text uitext1 = turnInfo.GetComponent<Text> ();
				uitext1.enabled = false;
				GameObject info = GameObject.Find ("Info");
				Text uitext = info.GetComponent<Text> ();
				uitext.enabled = false;
				// Online: isPlayerWin gives -1, 0 or 1 for loss, draw or win, and the matching
				// count in PlayerData is raised. Any other value leaves the verdict blank.
				if(pd.GetOnlineBattleFlag()){
					NetworkView nv = nm.GetComponent<NetworkView>();
					int id = Network.isServer ? 0 : 1;
					nv.RPC("SetWinningPoint", RPCMode.AllBuffered, id, winningPoint);
					int oppoId = Network.isServer ? 1 : 0;
					int oppoWinningPoint = nm.GetWinningPoint(oppoId);
					int isWin = nm.isPlayerWin(Network.isServer);
					string resultstr;
					bool ie = pd.IsLanguageEnglish();
					switch(isWin){
					case -1:
						resultstr = ie?"You lose...":"バトルに 敗北した…";
						pd.AddLoseNum();
						break;
					case 0:
						resultstr = ie?"Draw":"バトルに 引き分けた！";
						pd.AddDrawNum();
						break;
					case 1:
						resultstr = ie?"You Win!":"バトルに 勝利した！";
						pd.AddWinNum();
						break;
					default:
						resultstr = string.Empty;
						break;
					}
					GameObject ResultTextBack = GameObject.Find ("ResultTextBack");
					ResultTextBack.GetComponent<Image>().enabled = true;
					GameObject ResultText = GameObject.Find ("ResultText");
					Text MyResultText = ResultText.GetComponent<Text> ();
					MyResultText.text = ie?"Your points "+winningPoint+"\nOpponent points "+oppoWinningPoint+"\n\n"+resultstr:"アナタの勝ち点 "+winningPoint+"\n対戦相手の勝ち点 "+oppoWinningPoint+"\n\n"+resultstr;
					MyResultText.enabled = true;
				}else{
					// Offline reward is points times the battle's jewel rate; for example, 9
					// points at rate 10 give 90.
					int clearJewel = getJewelPoint (winningPoint, cd.GetbattleJewelRate ());
					bonusInfo = string.Empty;
					bool ie = pd.IsLanguageEnglish();

					int bonusJewel = 0;
					// The clear bonus is paid only when the mission is not yet cleared and the
					// total is 9. It equals rate times ClearBonusRate, for example 10 * 5 = 50,
					// making 140 jewels added below.
					if (!pd.IsMissionClear (cd.GetMissionArea (), cd.GetMissionStage ()) && winningPoint == 9) {
						pd.SaveMissionClearData (cd.GetMissionArea (), cd.GetMissionStage ());
						bonusJewel = cd.GetbattleJewelRate () * GameManager.ClearBonusRate;
						bonusInfo = ie?"\nclear bonus "+bonusJewel+" jewel!":"\nクリアボーナス "+bonusJewel+" ジュエルを 獲得！";
					}
					GameObject ResultTextBack = GameObject.Find ("ResultTextBack");
					ResultTextBack.GetComponent<Image>().enabled = true;
					GameObject ResultText = GameObject.Find ("ResultText");
					Text MyResultText = ResultText.GetComponent<Text> ();
					MyResultText.text = ie?"Card battle is finished!\n\nBy "+winningPoint+" points get the "+clearJewel+" jewel!"+bonusInfo:"カードバトルが 終了した！\n\n勝ち点 "+winningPoint+" により "+clearJewel+" ジュエルを 獲得！" + bonusInfo;
					MyResultText.enabled = true;
					pd.AddPlayerJewel (clearJewel + bonusJewel);
				}
				actionStart = false;
			} else {
				timer += Time.deltaTime;
				// Taps are ignored for the first second after the result appears.
				if (timer > BattleEndTapWaitTime && Input.GetMouseButtonDown (0)) {
					recordingStop();
					SingletonMonoBehavior<AudioManager>.Instance.StopBGM();
					// The online exit resets battle data, disconnects and destroys the
					// NetworkManager object before returning to battle select.
					if(pd.GetOnlineBattleFlag()){
						nm.initOnlineBattleData();
						nm.DisconnectNetwork();
						nm.NetworkManagerDelete();
						Destroy(GameObject.Find("NetworkManager"));

						NendAdInterstitial.Instance.Show();

						SingletonMonoBehavior<AudioManager>.Instance.PlayBGM("Acid_Jazz_1", true, 0.4f);
						SceneManager.LoadScene("battle_select");
					}else{
						// Tutorial step 2 advances to 3 and returns to the tutorial scene instead
						// of battle select.
						if (pd.GetTutorialData () == 2) {
							pd.SetTutorialData (3);
							SingletonMonoBehavior<AudioManager>.Instance.PlayBGM("Acid_Jazz_1", true, 0.4f);
							SceneManager.LoadScene ("tutorial");
						} else {
							NendAdInterstitial.Instance.Show();

							SingletonMonoBehavior<AudioManager>.Instance.PlayBGM("Acid_Jazz_1", true, 0.4f);
							SceneManager.LoadScene ("battle_select");
						}
					}
				}
			}
			break;


		case Status.NetworkDisconnected:						// 通信が切断された
			// Reached through SetNetworkDisconnected. After one second, a tap resets and
			// disconnects the network and loads battle select; the NetworkManager object is not
			// destroyed here.
			timer += Time.deltaTime;
			if (timer > GameManager.BattleEndTapWaitTime && Input.GetMouseButtonDown (0)) {
				recordingStop();
				SingletonMonoBehavior<AudioManager>.Instance.StopBGM();

				nm.initOnlineBattleData();
				nm.DisconnectNetwork();

				SingletonMonoBehavior<AudioManager>.Instance.PlayBGM("Acid_Jazz_1", true, 0.4f);
				SceneManager.LoadScene("battle_select");
			}
			break;

		default:								// デフォルト
			break;
		}
	}

	/// <summary>
	/// Stops any recording already running, so each battle starts a fresh one; recordingStop ends
	/// it on exit.
	/// </summary>
	private void recordingStart(){
		if(Everyplay.IsRecording()){
			Everyplay.StopRecording();
		}
		Everyplay.StartRecording();
	}

	/// <summary>
	/// Ends the recording, tags it as a card battle, then records the replay in PlayerData.
	/// </summary>
	private void recordingStop(){
		if(Everyplay.IsRecording()){
			Everyplay.StopRecording();
		}
		setReplayMetadata();
		pd.SetReplayBattle();
	}

	private void setReplayMetadata(){
		Everyplay.SetMetadata("replayGamemode", "カードバトル");
	}

	/// <summary>
	/// True only after BattleEnd has shown its results, not on the frame BattleEnd is entered.
	/// </summary>
	public bool IsBattleEnd(){
		if (status == Status.BattleEnd && !actionStart) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Also called by the NetworkSync timeout. It switches to NetworkDisconnected at once, whatever
	/// state was running, and shows the notice in the result panel.
	/// </summary>
	public void SetNetworkDisconnected(){
		status = Status.NetworkDisconnected;
		timer = 0f;
		GameObject ResultTextBack = GameObject.Find ("ResultTextBack");
		ResultTextBack.GetComponent<Image>().enabled = true;
		GameObject ResultText = GameObject.Find ("ResultText");
		Text MyResultText = ResultText.GetComponent<Text> ();
		MyResultText.text = pd.IsLanguageEnglish()?"The connection has been disconnected.\n\nExit the Online Battle.":"通信が切断されました。\n\nネットワーク対戦を終了します。";
		MyResultText.enabled = true;
	}

	// バトルを終了する
	public void BattleRoundEnd(bool roundUpFlag) {
		status = Status.RoundEnd;
		actionStart = true;
		timer = 0f;
		bool ie = pd.IsLanguageEnglish();
		if(roundUpFlag){
			// ラウンド勝利テキスト表示
			GameObject RoundTextBack = GameObject.Find("RoundTextBack");
			RoundTextBack.GetComponent<Image>().enabled = true;
			GameObject ResultText = GameObject.Find("ResultText");
			Text uitext = ResultText.GetComponent<Text> ();
			int point = battle.GetWinningPoint();
			string pointInfo = string.Empty;
			if(pd.GetOnlineBattleFlag()){
			}else{
				// Offline only: taking 3 points within the first 3 turns pays rate times
				// TurnBonusRate at once, for example 50 jewels at rate 10.
				if(point == 3 && battle.GetTurnNum() <= GameManager.TurnBonusNum){
					int bonusJewel = cd.GetbattleJewelRate () * GameManager.TurnBonusRate;
					pointInfo = ie?"\n3turn win bonus : get "+bonusJewel+" jewel!":"\n3ターン勝利ボーナス "+bonusJewel+" ジュエルを 獲得！";
					pd.AddPlayerJewel (bonusJewel); // ラウンドボーナス
				}
			}
			string pointStr = point==0?(ie?"It was not able to get the points...":"勝ち点を獲得できなかった…"):(ie?"Get "+point+" points！"+pointInfo:"勝ち点 "+point+" を 獲得！"+pointInfo);
			uitext.text = ie?"ROUND "+roundNum+" is over!\n"+pointStr:"ROUND "+roundNum+" が終了！\n"+pointStr;
			uitext.enabled = true;
			roundNum++;
		}
		GameObject InfoTurn = GameObject.Find("InfoTurn");
		Text uitextTurn = InfoTurn.GetComponent<Text> ();
		uitextTurn.enabled = false;
		message.text = string.Empty;
	}

	/// <summary>
	/// Hides the banner background and the result text left up by BattleRoundEnd.
	/// </summary>
	void eraseRoundEndText(){
		GameObject RoundTextBack = GameObject.Find("RoundTextBack");
		RoundTextBack.GetComponent<Image>().enabled = false;
		GameObject ResultText = GameObject.Find("ResultText");
		Text uitext = ResultText.GetComponent<Text> ();
		uitext.enabled = false;
	}

	// ターンを終了する
	public void battleTurnEnd(int nextPlayerNum){
		cardDispActionEnd(playerNum, cardNumber);
		if (nextPlayerNum == -1) {
			return;
		}
		initTurnData(false);
		battle.changeInfoTextColor(playerNum, nextPlayerNum);
		playerNum = nextPlayerNum;
	}

	public int GetRoundNum(){
		return roundNum;
	}

	private int getJewelPoint(int winningPoint, int jewelRate){
		return winningPoint * jewelRate;
	}

	// 各プレイヤー用のフィールドのカードを配置
	void cardSet(int plNum, float setTime) {
		GameObject Canvas = GameObject.Find ("Canvas");

		bool ie = pd.IsLanguageEnglish();
		// Online, the tap prompt goes to the side owning the slot (server for 0, client for 1);
		// the other side sees whose attack it is.
		if(pd.GetOnlineBattleFlag()){
			switch(plNum){
			case 0:
				message.text = Network.isServer?(ie?"Attack by tapping the card":"カードをタップして攻撃"):(ie?"Attack of "+battlePlayerName[plNum]+"!":""+battlePlayerName[plNum]+"の攻撃！");
				break;
			case 1:
				message.text = Network.isClient?(ie?"Attack by tapping the card":"カードをタップして攻撃"):(ie?"Attack of "+battlePlayerName[plNum]+"!":""+battlePlayerName[plNum]+"の攻撃！");
				break;
			default:
				message.text = string.Empty;
				break;
			}
		}else{
			switch(plNum){
			case 0:
				message.text = ie?"Attack by tapping the card":"カードをタップして攻撃";
				break;
			case 1:
				message.text = ie?"Monster1 attack!":"モンスター1 の攻撃！";
				break;
			case 2:
				message.text = ie?"Monster2 attack!":"モンスター2 の攻撃！";
				break;
			default:
				break;
			}
		}

		for (int i = 0; i < CardSetNum; i++) {
			GameObject button;
			if(plNum == 0){
				button = Instantiate(CardPlayerPrefab) as GameObject; // カードを生成
			}else{
				button = Instantiate(CardEnemyPrefab) as GameObject; // カードを生成
			}

			RectTransform rect = button.GetComponent<RectTransform>();
			CardButton script = button.GetComponent<CardButton>();
			button.name = "CardBtn" + i; // ゲーム上の名称を変更
			button.transform.SetParent (Canvas.transform, true);

			// 属性別の場所指定
			switch (plNum) {
			case 0:
				rect.localPosition = new Vector3(Card1SetP_X,Card1SetP_Y,1f); // 座標指定
				break;
			case 1:
				rect.localPosition = new Vector3(Card2SetP_X,Card2SetP_Y,1f); // 座標指定
				break;
			// Player 2 and any other value use player 0's x with the upper row's y.
			case 2:
			default:
				rect.localPosition = new Vector3(Card1SetP_X,Card2SetP_Y,1f); // 座標指定
				break;
			}
			rect.localScale = new Vector3(1f, 1f, 1f); // カードの大きさ指定(1倍)
			rect.localRotation = Quaternion.Euler(0f, 0f, 0f);  // 回転角度指定

			// カード総数・属性別の移動量の計算、指定
			switch (plNum) {
			case 0:
				// The target is computed in the 800-wide reference space and then scaled to the
				// screen, so card 0 is -14, or -28 when Screen.width is 1600. The second argument
				// is the distance from the scaled start x divided by a fixed constant.
				float card1_movTo = ((CardSetNum - 1 - i)*(Card1SetP_GapX) + Card1SetP_X);
				card1_movTo = card1_movTo / screenW * Screen.width;
				script.SetMoveParam(card1_movTo, (card1_movTo-Card1SetP_X/screenW*Screen.width)/21.556889f);
				break;
			case 1:
				float card2_movTo = ((CardSetNum - 1 - i)*(Card2SetP_GapX) + Card2SetP_X);
				card2_movTo = card2_movTo / screenW * Screen.width;
				script.SetMoveParam(card2_movTo, (card2_movTo-Card2SetP_X/screenW*Screen.width)/21.556889f);
				break;
			case 2:
				float card3_movTo = ((CardSetNum - 1 - i)*(Card1SetP_GapX) + Card1SetP_X);
				card3_movTo = card3_movTo / screenW * Screen.width;
				script.SetMoveParam(card3_movTo, (card3_movTo-Card1SetP_X/screenW*Screen.width)/21.556889f);
				break;
			default:
				break;
			}


			script.SetButtonID (i); // ボタン番号を指定
			script.SetPlayerID(plNum);
		}	
	}

	// プレイヤーの選択したカードに応じた動作を行う
	public void cardNumSet(int buttonNum, int plNum){
		if (status == Status.CardTap && !cardChoice) {
			if(pd.GetOnlineBattleFlag()){
				NetworkView nv = nm.GetComponent<NetworkView>();
				nv.RPC("SetCardNumber", RPCMode.AllBuffered, plNum, buttonNum);
				cardChoice = false;
			}else{
				cardNumber = buttonNum;
				cardChoice = true;
				cardNumSetAction();
			}
		}
	}

	/// <summary>
	/// Shared by both pick paths. It clears actionStart, so CardDisp's setup waits until cardTapEnd
	/// rearms it.
	/// </summary>
	void cardNumSetAction(){
		cardTapActionSet (cardNumber);
		actionStart = false;
		SingletonMonoBehavior<AudioManager>.Instance.PlaySE("cardDisp", 0.8f);
	}

	// 選択したカードを中心に動作を行う
	void cardTapActionSet(int num){
		for (int i = 0; i < CardSetNum; i++) {
			GameObject cardobj = GameObject.Find ("CardBtn" + i);
			CardButton btn = cardobj.GetComponent<CardButton> ();

			// 選択カード以外は消滅させ、選択カードは上へ移動させる
			if (i != num) {
				btn.CardFadeOut ();
			} else {
				btn.CardMoveUp ();
			}
		}
	}

	// カード選択アクション終了
	public void cardTapEnd(){
		// Moves to CardDisp and rearms its one-time setup.
		status = Status.CardDisp;
		actionStart = true;
	}

	// カード発動動作
	void cardDispActionSet(int plNum, int choiceNum){
		CardDisp cardDisp;
		// Players 0 and 2 use the panel named Card1; player 1 uses Card2.
		int num = plNum == 0 || plNum ==2 ? 1 : 2;
		cardDisp = GameObject.Find ("Card"+num).GetComponent<CardDisp>();
		cardDisp.CardDispStart (plNum, choiceNum);

		bool ie = pd.IsLanguageEnglish();

		if(pd.GetOnlineBattleFlag()){
			switch (plNum) {
			case 0:
				message.text = ie?"Attack of "+battlePlayerName[plNum]+"!":""+battlePlayerName[plNum]+" の攻撃！";
				break;
			case 1:
				message.text = ie?"Attack of "+battlePlayerName[plNum]+"!":""+battlePlayerName[plNum]+" の攻撃！";
				break;
			case 2:
			default:
				message.text = string.Empty;
				break;
			}
		}else{
			// Offline CPU turns keep the message set in cardSet.
			if (plNum == 0) {
				message.text = ie?"Attack of "+pd.GetPlayerName()+"!":""+pd.GetPlayerName()+" の攻撃！";
			}
		}

	}

	// カード発動動作
	void cardDispActionEnd(int plNum, int num){
		CardDisp cardDisp;
		// Ends the display on the same panel cardDispActionSet chose; num is not used.
		int cardnum = plNum == 0 || plNum ==2 ? 1 : 2;
		cardDisp = GameObject.Find ("Card"+cardnum).GetComponent<CardDisp>();
		cardDisp.CardDispEnd ();
	}

	// カード発動アクション終了、攻撃開始
	public void cardDispEnd(){
		// Moves to CardAction, where the next frame starts the attack.
		status = Status.CardAction;
		actionStart = true;
	}

}
