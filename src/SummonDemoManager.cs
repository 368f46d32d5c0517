/*
 * Runs a five-card summon presentation as a per-frame state machine and then leaves the scene.
 * Start fetches PlayerData and CardData, starts music and a fresh Everyplay recording, and enters
 * CardSet. Update draws all five card IDs at once, spawns each card in CardAppear, and waits for
 * CardAppearEnd to switch to CardDisp. It then shows the card's details and advances on a click
 * after a minimum display time. The actionStart flag makes each state's setup run once per entry.
 * After the fifth card it stops recording, changes music and loads the next scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SummonDemoManager : MonoBehaviour {
	/// <summary>
	/// CardSet runs once; after that, CardAppear and CardDisp alternate for each card.
	/// </summary>
	public enum Status {
		CardSet,
		CardAppear,
		CardDisp,
	}
	//==============================
	// 変数宣言
	//==============================
	Status status;
	/// <summary>
	/// True while the current state's one-time setup is still due. It is cleared after the setup
	/// runs and set again on each state change.
	/// </summary>
	bool actionStart;
	/// <summary>
	/// Seconds counted in CardDisp. After the last card it is reused as the delay before leaving
	/// the scene.
	/// </summary>
	float timer;
	/// <summary>
	/// Index of the card being shown, 0 to 4. Reaching SummonCardNum ends the presentation.
	/// </summary>
	int counter;

	const int SummonCardNum = 5;
	/// <summary>
	/// A card must be shown for at least this many seconds before a click can dismiss it.
	/// GameModeMoveTime is the wait after the last card.
	/// </summary>
	const float CardDispTime = 1.0f;
	const float GameModeMoveTime = 1.0f;

	public GameObject SummonCardPrefab;
	public GameObject SummonEffectPrefab;

	CardData cd;

	PlayerData pd;

	/// <summary>
	/// Card IDs drawn for this summon, indexed by counter.
	/// </summary>
	int[] summonCardList = new int[SummonCardNum];

	//--------------------------------------------------------------------
	// 処理名: initSummonData
	// 処理概要: 召喚演出の状態初期化
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void initSummonData() {
		actionStart = true;
		timer = 0.0f;
	}

	//--------------------------------------------------------------------
	// 処理名: Start
	// 処理概要: 初期化処理
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void Start () {
		SingletonMonoBehavior<AudioManager>.Instance.PlayBGM("a_Life",true,0.4f);
		pd = GameObject.Find ("PlayerData").GetComponent<PlayerData> ();
		cd = GameObject.Find ("CardData").GetComponent<CardData> ();
		status = Status.CardSet;
		counter = 0;
		initSummonData ();
		recordingStart ();
	}
	//--------------------------------------------------------------------
	// 処理名: Update
	// 処理概要: 召喚演出の進行
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void Update () {

		// The state machine runs while cards remain; after that only the exit timer advances.
		if (counter < SummonCardNum) {
			switch (status) {
			case Status.CardSet:
				// All five IDs are drawn and recorded in a single frame, before any card appears.
				summonCardSet ();
				status = Status.CardAppear;
				break;
			case Status.CardAppear:
				// Spawns the card once. The state then stays CardAppear, doing nothing, until
				// CardAppearEnd is called.
				if (actionStart) {
					setSummonCard ();
					actionStart = false;
				}
				break;
			case Status.CardDisp:
				if (actionStart) {
					dispSummonCard (counter);
					actionStart = false;
				} else {
					timer += Time.deltaTime;
					// The strict > ignores clicks within the first second, and GetMouseButtonDown
					// is true only on the frame of the press. For example, a click at timer 0.8
					// does nothing, while one at 1.1 advances.
					if (timer > CardDispTime && Input.GetMouseButtonDown (0)) {
						// After the fifth click counter equals 5 and timer is reset to 0, so the
						// exit branch below measures a full second from that click.
						counter++;
						deleteSummonCard ();
						timer = 0.0f;
						status = Status.CardAppear;
						actionStart = true;
					}
				}
				break;
			}
		} else {
			timer += Time.deltaTime;
			if (timer > GameModeMoveTime) {
				recordingStop ();
				SingletonMonoBehavior<AudioManager>.Instance.StopBGM();
				SingletonMonoBehavior<AudioManager>.Instance.PlayBGM("Acid_Jazz_1",true,0.4f);
				// Tutorial stage 3 is moved to stage 4 and the tutorial scene is loaded; otherwise
				// the summon selection scene is loaded.
				if (pd.GetTutorialData () == 3) {
					pd.SetTutorialData (4);
					SceneManager.LoadScene ("tutorial");
				} else {
					SceneManager.LoadScene ("summon_select");
				}
			}
		}
	}

	//--------------------------------------------------------------------
	// 処理名: summonCardSet
	// 処理概要: 召喚で選択するカードに対しての記録を行う
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void summonCardSet() {
		for (int smnCnt = 0;smnCnt < SummonCardNum;smnCnt++) {
			// Each slot calls GetSummonCardID with the type returned by GetCommonType.
			summonCardList[smnCnt] = cd.GetSummonCardID (cd.GetCommonType());
		}
		for (int smnCnt = 0; smnCnt < SummonCardNum; smnCnt++) {
			// Drawn IDs are handed to PlayerData before any card is displayed.
			pd.SetOwnCardSpace (summonCardList[smnCnt]);
		}
	}
	//--------------------------------------------------------------------
	// 処理名: dispSummonCard
	// 処理概要: カードイメージの表示処理
	// 引数: arg1	: 召喚ID
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void dispSummonCard(int summonID) {
		int cardID = summonCardList [summonID];
		// The CardData accessors below take the card's position, looked up from its ID, not the ID
		// itself.
		int cardPos = cd.GetCardPos (cardID);
		GameObject img = GameObject.Find ("CardImage");
		Image cardImg = img.GetComponent<Image> ();
		// Card art is loaded from Resources at Image/Card/ followed by the card's image ID.
		cardImg.overrideSprite = Resources.Load<Sprite> ("Image/Card/" + cd.GetCardImageID(cardPos));
		cardImg.enabled = true;

		cardImg = GameObject.Find ("BlackBG").GetComponent<Image> ();
		cardImg.enabled = true;
		
		img = GameObject.Find ("CardName");
		Text cardTxt = img.GetComponent<Text> ();
		cardTxt.text = cd.GetCardName (cardPos);
		cardTxt.enabled = true;

		img = GameObject.Find ("CardRare");
		cardTxt = img.GetComponent<Text> ();
		cardTxt.text = cd.GetCardRank (cardPos);
		cardTxt.enabled = true;


		img = GameObject.Find ("CardAttribute");
		cardTxt = img.GetComponent<Text> ();
		cardTxt.text = cd.GetCardAtr (cardPos) + "  cost " + cd.GetCardCost(cardPos);
		cardTxt.enabled = true;

		// There are two attack slots, suffixed 1 and 2, and GetCardCommand receives the same
		// 1-based number.
		for (int cnt = 0; cnt < 2; cnt++) {
			img = GameObject.Find ("CardAttack" + (cnt+1));
			cardTxt = img.GetComponent<Text> ();
			cardTxt.enabled = true;
		}

		for (int cnt = 0; cnt < 2; cnt++) {
			img = GameObject.Find ("CardAttackText" + (cnt+1));
			cardTxt = img.GetComponent<Text> ();
			cardTxt.text = cd.GetCardCommand (cardPos, cnt+1);
			cardTxt.enabled = true;
		}

		// Icon CardIcon<n> for card n is set here, and deleteSummonCard does not hide it, so the
		// icons fill in one by one as the summon proceeds.
		Image icon = GameObject.Find ("CardIcon" + summonID).GetComponent<Image> ();
		icon.overrideSprite = Resources.Load<Sprite> ("Image/icon/" + cd.GetCardImageID (cd.GetCardPos (summonCardList [summonID])));
		icon.enabled = true;
	}
	//--------------------------------------------------------------------
	// 処理名: deleteSummonCard
	// 処理概要: 召喚カード表示削除処理
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void deleteSummonCard() {
		// Hides every element that dispSummonCard enables, except the per-card icon.
		GameObject img = GameObject.Find ("CardImage");
		Image cardImg = img.GetComponent<Image> ();
		cardImg.enabled = false;

		cardImg = GameObject.Find ("BlackBG").GetComponent<Image> ();
		cardImg.enabled = false;

		img = GameObject.Find ("CardName");
		Text cardTxt = img.GetComponent<Text> ();
		cardTxt.enabled = false;

		img = GameObject.Find ("CardRare");
		cardTxt = img.GetComponent<Text> ();
		cardTxt.enabled = false;


		img = GameObject.Find ("CardAttribute");
		cardTxt = img.GetComponent<Text> ();
		cardTxt.enabled = false;

		for (int cnt = 0; cnt < 2; cnt++) {
			img = GameObject.Find ("CardAttack" + (cnt+1));
			cardTxt = img.GetComponent<Text> ();
			cardTxt.enabled = false;
		}

		for (int cnt = 0; cnt < 2; cnt++) {
			img = GameObject.Find ("CardAttackText" + (cnt+1));
			cardTxt = img.GetComponent<Text> ();
			cardTxt.enabled = false;
		}
	}
	//--------------------------------------------------------------------
	// 処理名: setSummonCard
	// 処理概要: 召喚カードオブジェクトの作成
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void setSummonCard() {
		GameObject obj = (GameObject)Instantiate (SummonCardPrefab);
		obj.name = "SummonCard";
		// The card gets a fixed world position and a uniform 1.8 scale.
		obj.transform.position = new Vector3 (2.5f, -1, 16);
		obj.transform.localScale = new Vector3 (1.8f, 1.8f, 1.8f);
		obj.transform.localRotation = Quaternion.Euler (0, 0, 0);	//回転なし

		// Six effect clones are placed below the card at ground height y = 0. They are not
		// parented to the card.
		for (int cnt = 0; cnt < 6; cnt++) {
			GameObject eff = (GameObject)Instantiate (SummonEffectPrefab);
			Vector3 pos = obj.transform.position;
			pos.y = 0.0f;
			eff.transform.position = pos;
		}
		SingletonMonoBehavior<AudioManager>.Instance.PlaySE ("cardAppear", 0.4f);
	}
	//--------------------------------------------------------------------
	// 処理名: CardAppearEnd
	// 処理概要: カード出現演出終了時の処理
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	public void CardAppearEnd() {
		// Public entry that ends the CardAppear wait. It switches to CardDisp and requests that
		// state's one-time setup on the next Update.
		status = Status.CardDisp;
		actionStart = true;
	}
	//--------------------------------------------------------------------
	// 処理名: recordingStart
	// 処理概要: 録画開始処理
	// 引数: なし
	// 返送値: なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void recordingStart() {
		// A recording already in progress is stopped and a new one started, so the replay covers
		// only this summon.
		if (Everyplay.IsRecording()) {
			Everyplay.StopRecording ();
		}
		Everyplay.StartRecording();
	}
	//--------------------------------------------------------------------
	// 処理名: recordingStop
	// 処理概要: 録画終了処理
	// 引数: なし
	// 返送値: なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void recordingStop() {
		if (Everyplay.IsRecording()) {
			Everyplay.StopRecording ();
		}
		// After recording stops, the replay metadata is set and PlayerData is notified through
		// SetReplaySummon.
		setReplayMetadata ();
		pd.SetReplaySummon ();
	}
	//--------------------------------------------------------------------
	// 処理名: setReplayMetadata
	// 処理概要: リプレイメタデータセット処理
	// 引数: なし
	// 返送値: なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void setReplayMetadata() {
		// Tags the replay with a game-mode label naming this card summon scene.
		Everyplay.SetMetadata("replayGamemode", "カード召喚");
	}
}
