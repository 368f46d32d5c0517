/*
 * Runs the pre-battle menu scene as a small state machine over MissionMode: game select, mission
 * area banners, the mission list for one area, deck selection, and the online deck and room
 * screens. Start loads 80 enemy setups from a CSV asset into the mission array, finds the shared
 * CardData, PlayerData and NetworkManager objects, and opens the game select screen. Each
 * SetGameMode method records the mode, destroys or hides the other screens' UI objects by name,
 * builds its own UI from prefabs under the Canvas, and resets touch input. The Push methods are
 * button handlers that move between modes. Scrolling lists move through MoveList, which clamps on
 * the first item and stores the offset in PlayerData, so a list reopens where it was left. The
 * start handlers copy the chosen decks, HP, reward rate and round count into CardData and
 * PlayerData before loading the battle or tutorial scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Most UI is looked up by GameObject name at runtime. Renaming a scene object or prefab child such
/// as Canvas/MissionPos, InfoText, ArrowUp or DeckBtn/DeckBtnNum makes the lookups that use it fail
/// with a null reference.
/// </summary>
public class MissionManager : MonoBehaviour
{
	/// <summary>
	/// Current screen. Update, PushBackButton, MoveList, initCharListData and the Is... queries all
	/// branch on it.
	/// </summary>
	public enum MissionMode
	{
		GameSelect,
		MissionStart,
		MissionSelect,
		DeckSelect,
		NetworkDeckSelect,
		NetworkSelect,
	};

	/// <summary>
	/// One row of the mission CSV: an enemy pair that shares area, stage, difficulty, max HP and
	/// reward, with a six-card deck, cost, attribute, icon and model per enemy at index 0 and 1. It
	/// is held in an array, so mission[i].field = ... writes into the array element itself.
	/// </summary>
	public struct MissionEnemy
	{
		public int area;
		public int stage;
		public int level;
		/// <summary>
		/// Card IDs indexed [enemy, card], sized 2 x CardSetNum. The arrays are allocated by
		/// initStructMissionEnemy, not by the struct.
		/// </summary>
		public int[,] deck;
		public int[] cost;
		/// <summary>
		/// Most common card attribute of each enemy deck, computed by setMissionAtrInt rather than
		/// read from the CSV.
		/// </summary>
		public int[] atr;
		public string[] icon;
		public string[] model;
		public int maxHp;
		public int jewel;
	};

	private const int GameSelectBannerNum = 2;
	/// <summary>
	/// Exact number of CSV rows read. The loops over mission, hideMissionSelectLayout and
	/// setMissionLevelStar all use it.
	/// </summary>
	private const int MissionNum = 80;
	/// <summary>
	/// Number of area banners on the MissionStart screen; banner i stands for area i + 1.
	/// </summary>
	private const int MissionBannerNum = 8;
	private const int VsCpuBattleRoundNum = 3;
	private const int VsPlayerBattleRoundNum = 2;
	private const int DeckSetNum = 3;
	private const int CardSetNum = 6;
	private const float ScreenX = 800.0f;
	private const float ScreenY = 480.0f;

	public GameObject MissionStartBannerPrefab;
	public GameObject MissionButtonPrefab;
	public GameObject DeckCardPrefab;
	public GameObject DeckButtonPrefab;
	public GameObject ServerRoomPrefab;
	public Sprite GameSelect0Sprite;
	public Sprite GameSelect1Sprite;
	public GameObject NetworkManagerPrefab;

	public TextAsset missionCsv;
	private string[] GameSelectText = {"ミッションバトル", "オンライン対戦"};
	private string[] GameSelectText_EN = {"Mission Battle", "Online Battle"};

	private MissionMode missionMode;
	/// <summary>
	/// Filled once in Start and only read afterwards; indices into it are what the mission buttons
	/// and selectMissionNum hold.
	/// </summary>
	private MissionEnemy[] mission = new MissionEnemy[MissionNum];

	private int selectMissionNum = 0;
	private int selectDeckNum = 0;

	/// <summary>
	/// Layout spacings in pixels, set in Start as fractions of the screen size. On an 800x480
	/// screen MissSetP_GapX is 320, MissSetP_GapY is 88 and BannerSetP_GapY is 104.
	/// </summary>
	private float MissSetP_GapX;
	private float MissSetP_GapY;
	/// <summary>
	/// Item count that MoveList uses for the bottom scroll limit. It is set by initCharListData and
	/// never below 4.
	/// </summary>
	private int MissListNum_H = 0;
	/// <summary>
	/// Zero-based area shown in MissionSelect. A mission matches when its area equals this value
	/// plus one.
	/// </summary>
	private int missionDispNum = 0;
	/// <summary>
	/// Number of mission buttons built by setMissionButton. It only counts up there, so it must be
	/// zero before that call.
	/// </summary>
	private int missionDispCnt = 0;
	/// <summary>
	/// Number of room buttons from the last setServerRoomButton. hideServerRoomButton and MoveList
	/// loop over this many "Room" objects.
	/// </summary>
	private int roomDispCnt = 0;
	private float BannerSetP_GapY;
	private float CharCardSetX;
	private float CharCardSetX_Gap;
	private float CharCardSetY;
	private float CharCardSetY_Gap;
	private float ButtonSetX_Gap;
	private float ButtonSetY;
	private bool englishFlag;

	private CardData cd;
	private PlayerData pd;
	private NetworkManager nm;
	private Text networkText;

	void Start ()
	{
		// These values must be set before initSwipePosition and any layout call, since both read
		// them.
		MissSetP_GapX = 0.40f * Screen.width;
		MissSetP_GapY = 0.18333334f * Screen.height;
		CharCardSetX = -0.14f * Screen.width;
		CharCardSetX_Gap = 0.325f * Screen.width;
		CharCardSetY = -0.2f * Screen.height;
		CharCardSetY_Gap = -0.1125f * Screen.height;
		ButtonSetX_Gap = 0.09f * Screen.width;
		ButtonSetY = -0.15f * Screen.width;
		BannerSetP_GapY = 0.21666667f * Screen.height;
		// cd must be found before loadMissionCsv, because setMissionAtrInt looks up card
		// attributes through it.
		cd = GameObject.Find ("CardData").GetComponent<CardData>();

		// Allocates each mission's arrays; loadMissionCsv writes into them and would hit null
		// arrays without this step.
		initStructMissionEnemy ();
		loadMissionCsv ();

		missionDispNum = 0;
		missionDispCnt = 0;
		roomDispCnt = 0;

		pd = GameObject.Find("PlayerData").GetComponent<PlayerData>();
		pd.UpdateFooterInfoCard();
		pd.UpdateFooterInfoJewel ();
		englishFlag = pd.IsLanguageEnglish();
		// Depends on pd and on the gap values above, so it must come after both.
		initSwipePosition();

		FooterManager footerMng = GetComponent<FooterManager>();
		footerMng.SetFooterText();

		// A NetworkManager is created only when none exists, and it is named so that the Find on
		// the next lines locates it.
		if (GameObject.Find("NetworkManager") == null) {
			GameObject goNetworkMng = Instantiate(NetworkManagerPrefab);
			goNetworkMng.name = "NetworkManager";
		}
		nm = GameObject.Find("NetworkManager").GetComponent<NetworkManager>();
		networkText = GameObject.Find("NetworkInfo").GetComponent<Text>();

		SetGameModeGameSelect();
		SingletonMonoBehavior <AudioManager>.Instance.PlayBGM ("Acid_Jazz_1");
	}

	void Update()
	{
		// Only the room screen shows the live connection status, and it is rewritten every frame.
		if (missionMode == MissionMode.NetworkSelect) {
			networkText.text = ((!englishFlag) ? "接続状況：\n" : "Connection status：\n") + nm.GetNetworkStatus();
		}
	}

	// バナーをタップした時の挙動
	public void PushMissionBanner(int buttonID)
	{
		SingletonMonoBehavior <AudioManager>.Instance.PlaySE ("tap");
		if (missionMode == MissionMode.GameSelect) {
			// On the game select screen, banner 0 opens the mission branch and any other ID opens
			// the online deck screen.
			if (buttonID == 0) {
				SetGameModeMissionStart();
			} else {
				SetGameModeNetworkDeckSelect();
			}
		} else {
			// Picking a different area from the last one resets both saved scroll offsets, so the
			// new list starts at its top. Reopening the same area keeps the old offset.
			if (missionDispNum != buttonID) {
				initSwipePosition();
			}
			// buttonID is the zero-based area; for example, 2 lists the missions whose area is 3.
			missionDispNum = buttonID;
			setGameModeMissionSelect();
		}
	}

	public void SetGameModeGameSelect ()
	{
		missionMode = MissionMode.GameSelect;
		// Resetting missionDispCnt to zero makes the next setMissionButton count from the first
		// button.
		missionDispCnt = 0;
		initCharListData();

		setLayoutGameSelect();
		clearTouchData();
	}

	public void SetGameModeNetworkDeckSelect ()
	{
		missionMode = MissionMode.NetworkDeckSelect;
		// The deck choice restarts at deck 0 on every entry. DisconnectNetwork also runs when
		// backing out of NetworkSelect.
		selectDeckNum = 0;

		SetSelectDeckNumber(selectDeckNum);
		setLayoutNetworkDeckSelect();
		initCharListData();
		clearTouchData();
		nm.DisconnectNetwork();
	}

	public void SetGameModeNetworkSelect ()
	{
		missionMode = MissionMode.NetworkSelect;
		nm.UpdateHostList();

		// The layout runs before initCharListData so the scroll limit sees the roomDispCnt that
		// setServerRoomButton has just set.
		setLayoutNetworkSelect();
		initCharListData();
		clearTouchData();
	}

	public void SetGameModeMissionStart ()
	{
		missionMode = MissionMode.MissionStart;
		missionDispCnt = 0;
		initCharListData();

		setLayoutMissionStart();
		clearTouchData();
	}

	private void setGameModeMissionSelect ()
	{
		missionMode = MissionMode.MissionSelect;
		// The layout must come before initCharListData, because setMissionButton sets
		// missionDispCnt and the scroll limit is derived from it.
		setLayoutMissionSelect();
		clearTouchData();
		initCharListData();
	}

	public void SetGameModeDeckSelect (int missNum)
	{
		missionMode = MissionMode.DeckSelect;
		// Uses the stored selectDeckNum, so the deck shown is the one last chosen.
		SetLayoutDeckSelect(missNum, selectDeckNum);
		clearTouchData();
	}

	public bool IsGameModeGameSelect()
	{
		return missionMode == MissionMode.GameSelect;
	}

	public bool IsGameModeNetworkSelect()
	{
		return missionMode == MissionMode.NetworkSelect;
	}

	private void setLayoutGameSelect()
	{
		// Everything is hidden here because GameSelect is reached from both the mission branch and
		// the online branch.
		hideGameSelectLayout ();
		hideNetworkSelectLayout();
		hideMissionStartLayout ();
		hideMissionSelectLayout ();
		hideDeckSelectLayout ();
		hideDeckButton ();
		hideStartButton ();
		hideConnectButton();
		hideServerRoomButton();

		setGameSelectHeader ();
		dispGuideChar ();
		setGameSelectButton ();
	}

	private void setLayoutNetworkDeckSelect()
	{
		hideGameSelectLayout ();
		hideNetworkSelectLayout();

		hideGuideChar ();
		hideServerRoomButton();
		setNetworkDeckSelectHeader ();
		setConnectButton();

		GameObject goCanvas = GameObject.Find ("Canvas");
		SetDeckCard(goCanvas, 0);
		setDeckButton (goCanvas);
	}

	private void setLayoutNetworkSelect()
	{
		hideGameSelectLayout ();
		hideConnectButton();
		// Removes the deck cards and deck buttons left over from NetworkDeckSelect.
		hideDeckSelectLayout ();
		hideDeckButton ();

		hideGuideChar ();
		hideServerRoomButton();
		setNetworkSelectHeader ();
		setNetworkSelectLayout();
		setServerRoomButton();
	}

	private void setLayoutMissionStart()
	{
		hideGameSelectLayout ();
		hideMissionSelectLayout ();

		setMissionStartHeader ();
		dispGuideChar ();
		setMissionStartButton ();
	}

	private void setLayoutMissionSelect()
	{
		hideMissionStartLayout ();
		hideDeckSelectLayout ();
		hideDeckButton ();
		hideStartButton ();

		dispGuideChar ();
		setMissionSelectHeader ();
		setMissionButton ();
	}

	public void SetLayoutDeckSelect(int missNum, int deckNum)
	{
		GameObject goCanvas = GameObject.Find ("Canvas");
		// The scrolling mission list is replaced by one summary button for the chosen mission. The
		// arrows are hidden because this screen does not scroll.
		hideMissionSelectLayout ();

		hideGuideChar ();
		hideArrow();
		setDeckSelectHeader ();
		setSelectMissionButton(goCanvas, missNum);

		SetDeckCard (goCanvas, deckNum);
		setDeckButton (goCanvas);
		setStartButton ();
	}

	private void setNetworkSelectLayout()
	{
		setNetworkButton();
		setRoomText();
	}
	
	private void hideNetworkSelectLayout()
	{
		hideNetworkButton();
		hideRoomText ();
	}

	/// <summary>
	/// Rebuilds the six card panels of deck deckNum in a 3x2 grid under CardPos. Card i goes to
	/// column i % 3 and row i / 3; for i = 4 that is column 1, row 1, at (CharCardSetX +
	/// CharCardSetX_Gap, CharCardSetY + CharCardSetY_Gap).
	/// </summary>
	public void SetDeckCard(GameObject goCanvas, int deckNum)
	{
		// 既存のカード情報を削除
		for (int i = 0; i < CardSetNum; i++) {
			// Object.Destroy takes effect at the end of the frame, so the old panels, with the
			// same names, still exist while the new ones are created below.
			Destroy(GameObject.Find ("CardData" + i));
		}

		// カード情報を6セット
		for (int i = 0; i < CardSetNum; i++) {
			GameObject goCardData = Instantiate(DeckCardPrefab);
			GameObject goCardPos = goCanvas.transform.FindChild ("CardPos").gameObject;
			DeckCard dc = goCardData.GetComponent<DeckCard>();

			goCardData.name = "CardData" + i;
			goCardData.transform.SetParent(goCardPos.transform, true);
			goCardData.transform.localPosition = new Vector3 (CharCardSetX + i % 3 * CharCardSetX_Gap, CharCardSetY + (i / 3) * CharCardSetY_Gap, 1.0f);
			goCardData.transform.localScale = new Vector3(0.7f, 0.7f, 1.0f);
			goCardData.transform.localRotation = Quaternion.Euler (0.0f, 0.0f, 0.0f );

			// The deck stores card IDs; GetCardPos converts an ID into the index that the other
			// CardData getters take.
			int crdNum = cd.GetCardPos(cd.GetDeckCardID(deckNum, i));
			dc.SetCardPos(0, deckNum, i, crdNum);

			Text txtCardName = goCardData.transform.FindChild ("CardName").gameObject.GetComponent<Text>();
			txtCardName.text = cd.GetCardName(crdNum) + "   cost " + cd.GetCardCost(crdNum);
			txtCardName = goCardData.transform.FindChild ("CardAtk1").gameObject.GetComponent<Text>();
			txtCardName.text = cd.GetCardCommand(crdNum, 1);
			txtCardName = goCardData.transform.FindChild ("CardAtk2").gameObject.GetComponent<Text>();
			txtCardName.text = cd.GetCardCommand(crdNum, 2);

			// カード画像表示
			Image imgDeck = goCardData.transform.FindChild ("CardButton").gameObject.GetComponent<Image>();
			imgDeck.overrideSprite = Resources.Load<Sprite>("Image/icon/" + cd.GetCardImageID(crdNum));
		}

		// デッキ名表示
		Text txt = GameObject.Find ("DeckText").GetComponent<Text> ();
		// The "/30" is fixed text shown after the deck's total cost.
		txt.text = cd.GetDeckAtr (deckNum) + "\ncost " + cd.GetDeckCost (deckNum) + "/30";
		txt.enabled = true;

		Image goDeckBox = GameObject.Find ("DeckBox").GetComponent<Image> ();
		goDeckBox.enabled = true;

		txt = GameObject.Find ("DeckNum").GetComponent<Text> ();
		// Deck numbers are shown one-based.
		txt.text = (!englishFlag) ? "デッキ" + (deckNum + 1) : "Deck" + (deckNum + 1);
		txt.enabled = true;
	}

	private void setConnectButton()
	{
		Image goConnectButton = GameObject.Find ("ConnectButton").GetComponent<Image>();
		goConnectButton.enabled = true;
	}

	private void hideConnectButton()
	{
		Image goConnectButton = GameObject.Find ("ConnectButton").GetComponent<Image>();
		goConnectButton.enabled = false;
	}

	private void setStartButton()
	{
		Image goConnectButton = GameObject.Find ("StartButton").GetComponent<Image>();
		goConnectButton.enabled = true;
	}

	private void hideStartButton()
	{
		Image goConnectButton = GameObject.Find ("StartButton").GetComponent<Image>();
		goConnectButton.enabled = false;
	}

	private void setNetworkButton()
	{
		Image goRoomButton = GameObject.Find ("RoomButton").GetComponent<Image>();
		Image goListButton = GameObject.Find ("ListButton").GetComponent<Image>();
		goRoomButton.enabled = true;
		goListButton.enabled = true;
	}

	private void hideNetworkButton()
	{
		Image goRoomButton = GameObject.Find ("RoomButton").GetComponent<Image>();
		Image goListButton = GameObject.Find ("ListButton").GetComponent<Image>();
		goRoomButton.enabled = false;
		goListButton.enabled = false;
	}

	private void setRoomText ()
	{
		Text txtSelectDeckName = GameObject.Find ("NetworkName").GetComponent<Text>();
		txtSelectDeckName.text = ((!englishFlag)? "作成するルーム：\n" : "Room to create：\n") + nm.GetServerName();
		txtSelectDeckName.enabled = true;

		txtSelectDeckName = GameObject.Find ("NetworkInfo").GetComponent<Text>();
		txtSelectDeckName.text = (!englishFlag) ? "接続状況：\n" : "Connection status：\n";
		txtSelectDeckName.enabled = true;
	}
	
	private void hideRoomText()
	{
		Text txtSelectDeckName = GameObject.Find ("NetworkName").GetComponent<Text>();
		txtSelectDeckName.enabled = false;

		txtSelectDeckName = GameObject.Find ("NetworkInfo").GetComponent<Text>();
		txtSelectDeckName.enabled = false;
	}


	private void hideDeckCard()
	{
		// カード情報を削除
		for (int i = 0; i < CardSetNum; i++) {
			Destroy(GameObject.Find ("CardData" + i));
		}

		Text txt = GameObject.Find ("DeckText").GetComponent<Text> ();
		txt.enabled = false;

		Image goDeckBox = GameObject.Find ("DeckBox").GetComponent<Image> ();
		goDeckBox.enabled = false;

		txt = GameObject.Find ("DeckNum").GetComponent<Text> ();
		txt.enabled = false;
	}

	private void setDeckButton(GameObject goCanvas)
	{
		// Places three buttons side by side at x = i * ButtonSetX_Gap; on an 800-wide screen that
		// gives 0, 72 and 144.
		for (int i = 0; i < DeckSetNum; i++) {
			GameObject goDeckButton = Instantiate(DeckButtonPrefab);
			DeckButton missBtn = goDeckButton.GetComponent<DeckButton>();

			goDeckButton.name = "DeckButton" + i;
			goDeckButton.transform.SetParent(goCanvas.transform, true);
			goDeckButton.transform.localPosition = new Vector3(i * ButtonSetX_Gap, ButtonSetY, 0.0f);
			goDeckButton.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			goDeckButton.transform.localRotation = Quaternion.Euler (0.0f, 0.0f, 0.0f );

			missBtn.SetDeckID(i);

			// デッキの数字テキスト表示
			Text txtBtnNum = goDeckButton.transform.FindChild ("DeckBtn/DeckBtnNum").gameObject.GetComponent<Text>();
			txtBtnNum.text = "" + (i + 1);
		}

		// デッキボタンの色を変える
		setDeckButtonSelectColor (selectDeckNum);
	}

	private void hideDeckButton()
	{
		for (int i = 0; i < DeckSetNum; i++) {
			Destroy(GameObject.Find ("DeckButton" + i));
		}
	}

	/// <summary>
	/// Finds the buttons by name, so this works only while setDeckButton's objects exist. The
	/// selected button turns green and the others turn white.
	/// </summary>
	public void setDeckButtonSelectColor(int deckNum)
	{
		GameObject goBtn;
		Image imgBtn;
		for (int i = 0; i < DeckSetNum; i++) {
			goBtn = GameObject.Find ("DeckButton" + i);
			imgBtn = goBtn.transform.FindChild ("DeckBtn").gameObject.GetComponent<Image> ();
			imgBtn.color = (i == deckNum) ? Color.green : Color.white;	
		}
	}

	private void hideMissionSelectLayout()
	{
		// Destroys by the names setMissionButton gives, from Mission0 up to at most Mission79.
		for (int i = 0; i < MissionNum; i++) {
			Destroy(GameObject.Find ("Mission" + i));
		}
	}

	private void hideServerRoomButton()
	{
		for (int i = 0; i < roomDispCnt; i++) {
			Destroy(GameObject.Find ("Room" + i));
		}
	}

	private void hideDeckSelectLayout()
	{
		// Removes the single summary button that setSelectMissionButton names plain "Mission".
		Destroy(GameObject.Find ("Mission"));

		hideDeckCard ();
	}

	private void setGameSelectHeader ()
	{
		Text txtIndex = GameObject.Find ("IndexText").GetComponent<Text>();
		txtIndex.text = (!englishFlag) ? ("バトル選択") : ("BATTLE");

		Text txtInfo = GameObject.Find ("InfoText").GetComponent<Text>();
		txtInfo.text = (!englishFlag) ? "一人で遊ぶミッションバトルや、\n二人で対戦するオンライン対戦を選択できます。" : "Please select Mission Battle\nor Online Battle.";

		Image imgBtn = GameObject.Find ("BackButton").GetComponent<Image>();
		// The back button is greyed here because GameSelect is the top screen and PushBackButton
		// does nothing in it.
		imgBtn.color = Color.gray;
		imgBtn = GameObject.Find ("ReplayButton").GetComponent<Image>();
		imgBtn.color = GetReplayButtonColor();
	}

	private void setNetworkDeckSelectHeader()
	{
		Text txtInfo = GameObject.Find ("InfoText").GetComponent<Text>();
		txtInfo.text = (!englishFlag) ? "デッキ番号をタップしてデッキを選択し、\n接続ボタンをタップしてください。" : "Select the deck by tapping the deck number,\nplease tap the connect button.";

		Image imgBtn = GameObject.Find ("BackButton").GetComponent<Image>();
		imgBtn.color = Color.white;
		imgBtn = GameObject.Find ("ReplayButton").GetComponent<Image>();
		imgBtn.color = GetReplayButtonColor();
	}

	private void setNetworkSelectHeader()
	{
		Text txtInfo = GameObject.Find ("InfoText").GetComponent<Text>();
		txtInfo.text = (!englishFlag) ? "バトルをするルームを作成するか、\n作成されたルームをタップして接続してください。" : "Create a battle room,\nor connect to the battle room.";

		Image imgBtn = GameObject.Find ("BackButton").GetComponent<Image>();
		imgBtn.color = Color.white;
		imgBtn = GameObject.Find ("ReplayButton").GetComponent<Image>();
		imgBtn.color = GetReplayButtonColor();
	}

	private void setMissionStartHeader ()
	{
		Text txtInfo = GameObject.Find ("InfoText").GetComponent<Text>();
		txtInfo.text = (!englishFlag) ? "上下にスワイプし、\nタップしてミッションを選択します。" : "Swipe up or down\nto select the mission by tapping.";

		Image imgBtn = GameObject.Find ("BackButton").GetComponent<Image>();
		imgBtn.color = Color.white;
		imgBtn = GameObject.Find ("ReplayButton").GetComponent<Image>();
		imgBtn.color = GetReplayButtonColor();
	}
	
	private void setMissionSelectHeader()
	{
		Text txtInfo = GameObject.Find ("InfoText").GetComponent<Text>();
		txtInfo.text = (!englishFlag) ? "上下にスワイプし、\nタップしてミッションを選択します。" : "Swipe up or down\nto select the mission by tapping.";
	}

	private void setDeckSelectHeader()
	{
		Text txtInfo = GameObject.Find ("InfoText").GetComponent<Text>();
		txtInfo.text = (!englishFlag) ? "デッキ番号をタップしてデッキを選択し、\n開始ボタンをタップしてください。" : "Select the deck by tapping the deck number,\nplease tap the start button.";
	}

	private void setGameSelectButton ()
	{
		GameObject goCanvas = GameObject.Find ("Canvas");
		for (int i = 0; i < GameSelectBannerNum; i++) {
			GameObject goMissBen = Instantiate(MissionStartBannerPrefab);
			MissionBanner missBan = goMissBen.GetComponent<MissionBanner>();

			goMissBen.name = "GameModeBanner" + i;
			goMissBen.transform.SetParent(goCanvas.transform, true);
			goMissBen.transform.localPosition = new Vector3 (0.0f, -BannerSetP_GapY * i - 8.0f, 0.0f);
			goMissBen.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			goMissBen.transform.localRotation = Quaternion.Euler (0.0f, 0.0f, 0.0f );

			// ボタン画像表示
			Image missBtn = goMissBen.transform.FindChild ("MissionButton/BattleImage").gameObject.GetComponent<Image>();
			missBtn.overrideSprite = (i == 0) ? GameSelect0Sprite : GameSelect1Sprite;
			missBan.SetButtonID(i, false);

			// バトル名の文字表示
			Text txtMissName = goMissBen.transform.FindChild ("MissionButton/MissionText").gameObject.GetComponent<Text>();
			txtMissName.text = (!englishFlag) ? GameSelectText[i] : GameSelectText_EN[i];
		}
	}

	private void hideGameSelectLayout ()
	{
		for (int i = 0; i < GameSelectBannerNum; i++) {
			Destroy(GameObject.Find ("GameModeBanner" + i));
		}
	}
	
	private void setMissionStartButton()
	{
		GameObject goCanvas = GameObject.Find ("Canvas");
		Vector3 pos;
		for (int i = 0; i < MissionBannerNum; i++) {
			bool dispBanner = false;
			// The first area is always open. Later areas are checked in PlayerData by their
			// one-based number.
			if (i == 0) {
				dispBanner = true;
			} else {
				dispBanner = pd.IsMissionSelectDisp(i + 1);
			}

			GameObject goMissBen = Instantiate(MissionStartBannerPrefab);
			GameObject goMissPos = goCanvas.transform.FindChild ("MissionPos").gameObject;
			MissionBanner missBan = goMissBen.GetComponent<MissionBanner>();

			goMissBen.name = "MissionBanner" + i;
			goMissBen.transform.SetParent(goMissPos.transform, true);
			// All banners share the saved slot 0 offset, each placed a further BannerSetP_GapY
			// lower.
			pos = pd.LoadSwipePosition(0);
			goMissBen.transform.localPosition = pos + new Vector3 (0.0f, -BannerSetP_GapY * i, 0.0f);
			goMissBen.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			goMissBen.transform.localRotation = Quaternion.Euler (0.0f, 0.0f, 0.0f );

			Image missBtn;
			// Closed areas are tinted grey on the frame, the image and the text; the open flag is
			// passed on with SetButtonID.
			if (!dispBanner) {
				missBtn = goMissBen.transform.FindChild ("MissionButton").gameObject.GetComponent<Image>();
				missBtn.color = Color.gray;
			}

			// ミッションボタン画像表示
			missBtn = goMissBen.transform.FindChild ("MissionButton/BattleImage").gameObject.GetComponent<Image>();
			missBtn.overrideSprite = getMissionBannerImg(i + 1);
			if (!dispBanner) {
				missBtn.color = Color.gray;
			}

			// ミッションの文字表示
			Text txtMissName = goMissBen.transform.FindChild ("MissionButton/MissionText").gameObject.GetComponent<Text>();
			txtMissName.text = (!englishFlag) ? ("ミッション " + (i + 1) + "\n難易度 " + setMissionLevelStar(i + 1)) : ("Mission " + (i + 1) + "\nDifficulty " + setMissionLevelStar(i + 1));
			if (!dispBanner) {
				txtMissName.color = Color.gray;
			}
			missBan.SetButtonID(i, dispBanner);
		}
	}

	private Sprite getMissionBannerImg(int missionNum)
	{
		// Areas above 7 reuse the seventh image; for example, missionNum 8 loads the same path as
		// 7.
		int num = (missionNum > 7) ? 7 : missionNum;
		return Resources.Load<Sprite>("Image/banner/enemy0" + num);
	}
	
	private void hideMissionStartLayout()
	{
		for (int i = 0; i < MissionBannerNum; i++) {
			Destroy(GameObject.Find ("MissionBanner" + i));
		}
	}

	private void dispGuideChar()
	{
		Image imgGuide = GameObject.Find ("GuideChar").GetComponent<Image> ();
		imgGuide.enabled = true;
	}

	private void hideGuideChar ()
	{
		Image imgGuide = GameObject.Find ("GuideChar").GetComponent<Image> ();
		imgGuide.enabled = false;
	}

	private void setSelectMissionButton(GameObject goCanvas, int missNum)
	{
			// The button is named plain "Mission" so hideDeckSelectLayout can remove it. It sits a
			// fifth of a row below the top, which is -17.6 on a 480-high screen.
			GameObject goMissBtn = Instantiate(MissionButtonPrefab);
			GameObject goMissPos = goCanvas.transform.FindChild ("MissionPos").gameObject;
			goMissBtn.name = "Mission";
			goMissBtn.transform.SetParent(goMissPos.transform, true);
			goMissBtn.transform.localPosition = new Vector3 (0.0f, -MissSetP_GapY / 5.0f, 0.0f);
			goMissBtn.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			goMissBtn.transform.localRotation = Quaternion.Euler (0.0f, 0.0f, 0.0f );
		
			// 相手の画像設定
			Image imgEnemy = goMissBtn.transform.FindChild ("EnemyIcon1").gameObject.GetComponent<Image>();
			imgEnemy.overrideSprite = Resources.Load<Sprite>("Image/enemy/" + mission[missNum].icon[0]);

			imgEnemy = goMissBtn.transform.FindChild ("EnemyIcon2").gameObject.GetComponent<Image>();
			imgEnemy.overrideSprite = Resources.Load<Sprite>("Image/enemy/" + mission[missNum].icon[1]);

			// クリア済みの場合はクリアマークを表示
			if (pd.IsMissionClear(mission[missNum].area, mission[missNum].stage)) {
				imgEnemy = goMissBtn.transform.FindChild ("ClearIcon").gameObject.GetComponent<Image>();
				imgEnemy.enabled = true;
			}
		
			// バトルの文字表示
			Text txtMissName = goMissBtn.transform.FindChild ("MissionText").gameObject.GetComponent<Text>();
			txtMissName.text = (!englishFlag) ? ("バトル " + mission[missNum].area + "-" + mission[missNum].stage) : ("Battle " + mission[missNum].area + "-" + mission[missNum].stage);

			// 報酬の表示
			txtMissName = goMissBtn.transform.FindChild ("MissionJewel").gameObject.GetComponent<Text>();
			txtMissName.text = "" + mission[missNum].jewel;

			// 敵デッキ情報の表示
			txtMissName = goMissBtn.transform.FindChild ("EnemyInfo1").gameObject.GetComponent<Text>();
			txtMissName.text = cd.GetDeckAtrString(mission[missNum].atr[0]) + "  HP " + mission[missNum].maxHp + "  cost " + mission[missNum].cost[0];

			txtMissName = goMissBtn.transform.FindChild ("EnemyInfo2").gameObject.GetComponent<Text>();
			txtMissName.text = cd.GetDeckAtrString(mission[missNum].atr[1]) + "  HP " + mission[missNum].maxHp + "  cost " + mission[missNum].cost[1];

			// The second argument is false here and true for the list buttons that
			// setMissionButton builds.
			goMissBtn.GetComponent<MissionButton>().SetMissionID(missNum, false);
	}

	private void setServerRoomButton()
	{
		GameObject goCanvas = GameObject.Find ("Canvas");
		nm.UpdateHostList();
		HostData[] serverList = nm.GetHostList();
		// Set to the host count even when that count is zero, so later hides and scrolls use the
		// current list size.
		roomDispCnt = serverList.Length;
		if (roomDispCnt > 0) {
			for (int i = 0; i < roomDispCnt; i++) {
				GameObject goRoomBtn = Instantiate (ServerRoomPrefab);
				GameObject goMissPos = goCanvas.transform.FindChild ("MissionPos").gameObject;
				MissionButton missBtn = goRoomBtn.GetComponent<MissionButton> ();

				goRoomBtn.name = "Room" + i;
				goRoomBtn.transform.SetParent (goMissPos.transform, true);
				// Rooms stack downward from y = 0 in steps of MissSetP_GapY, at the same x as the
				// mission list.
				goRoomBtn.transform.localPosition = new Vector3 (MissSetP_GapX, i * -MissSetP_GapY, 0.0f);
				goRoomBtn.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
				goRoomBtn.transform.localRotation = Quaternion.Euler (0.0f, 0.0f, 0.0f);

				// ルームの文字表示
				Text txtMissName = goRoomBtn.transform.FindChild ("RoomName").gameObject.GetComponent<Text> ();
				txtMissName.text = serverList [i].gameName;

				missBtn.SetMissionID (i, true);
				missBtn.SetRoomHostData (serverList [i]);
			}
		}
	}
	
	private void setMissionButton ()
	{
		// Buttons start from the saved slot 1 offset, so the list reopens scrolled where it was
		// left.
		Vector3 pos = pd.LoadSwipePosition (1);
		GameObject goCanvas = GameObject.Find ("Canvas");
		for (int i = 0; i < MissionNum; i++) {
			// Scans all 80 rows in CSV order and keeps those of the current area. With
			// missionDispNum 0, the area-1 rows become Mission0, Mission1 and so on, in file
			// order.
			if (mission [i].area == (missionDispNum + 1)) {
				missionDispCnt++;
				GameObject goMissBtn = Instantiate (MissionButtonPrefab);
				GameObject goMissPos = goCanvas.transform.FindChild ("MissionPos").gameObject;
				MissionButton missBtn = goMissBtn.GetComponent<MissionButton> ();
				goMissBtn.name = "Mission" + (missionDispCnt - 1);
				goMissBtn.transform.SetParent (goMissPos.transform, true);
				goMissBtn.transform.localPosition = pos + new Vector3 (0.0f, (missionDispCnt - 1) * -MissSetP_GapY, 0.0f);
				goMissBtn.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
				goMissBtn.transform.localRotation = Quaternion.Euler (0.0f, 0.0f, 0.0f);
		
				// 相手の画像設定
				Image imgEnemy = goMissBtn.transform.FindChild ("EnemyIcon1").gameObject.GetComponent<Image> ();
				imgEnemy.overrideSprite = Resources.Load<Sprite> ("Image/enemy/" + mission [i].icon [0]);
				missBtn.SetCardImage (imgEnemy, 0);

				imgEnemy = goMissBtn.transform.FindChild ("EnemyIcon2").gameObject.GetComponent<Image> ();
				imgEnemy.overrideSprite = Resources.Load<Sprite> ("Image/enemy/" + mission [i].icon [1]);
				missBtn.SetCardImage (imgEnemy, 1);

				// クリア済みの場合はクリアマークを表示
				if (pd.IsMissionClear (mission [i].area, mission [i].stage)) {
					imgEnemy = goMissBtn.transform.FindChild ("ClearIcon").gameObject.GetComponent<Image> ();
					imgEnemy.enabled = true;
				}
		
				// バトルの文字表示
				Text txtMissName = goMissBtn.transform.FindChild ("MissionText").gameObject.GetComponent<Text>();
				txtMissName.text = (!englishFlag) ? ("バトル " + mission [i].area + "-" + mission [i].stage) : ("Battle " + mission [i].area + "-" + mission [i].stage);

				// 報酬の表示
				txtMissName = goMissBtn.transform.FindChild ("MissionJewel").gameObject.GetComponent<Text>();
				txtMissName.text = "" + mission [i].jewel;

				// 敵デッキ情報の表示
				txtMissName = goMissBtn.transform.FindChild ("EnemyInfo1").gameObject.GetComponent<Text>();
				txtMissName.text = cd.GetDeckAtrString (mission [i].atr [0]) + "  HP " + mission [i].maxHp + "  cost " + mission [i].cost [0];

				txtMissName = goMissBtn.transform.FindChild ("EnemyInfo2").gameObject.GetComponent<Text>();
				txtMissName.text = cd.GetDeckAtrString (mission [i].atr [1]) + "  HP " + mission [i].maxHp + "  cost " + mission [i].cost [1];

				// Stores the index into mission[], not the button's position in the list.
				goMissBtn.GetComponent<MissionButton>().SetMissionID (i, true);
			}
		}
	}

	/// <summary>
	/// Builds a star string from the difficulty level of the area's stage-1 row. A level of 3 gives
	/// three stars; an area with no stage-1 row gives an empty string.
	/// </summary>
	private string setMissionLevelStar(int levelNum)
	{
		int levelStar = 0;
		string levelText = string.Empty;

		for (int i = 0; i < MissionNum; i++) {
			if ((mission [i].area == levelNum) && (mission [i].stage == 1)) {
				levelStar = mission [i].level;
				break;
			}
		}

		for (int i = 0; i < levelStar; i++) {
			levelText += "★";
		}

		return levelText;
	}

	// CSVを読み込んで値を取る
	private void loadMissionCsv()
	{
		// 改行コード
		char[] delimiter  = {'\r','\n'};
		
		// 改行で分割
		string[] text = missionCsv.text.Split(delimiter, System.StringSplitOptions.RemoveEmptyEntries);

		// Reads exactly the first MissionNum rows, with no header row. Each row needs 23
		// comma-separated fields, and int.Parse throws on any non-numeric value in a numeric
		// column, as the indexing does on a file with fewer rows.
		for (int i = 0; i < MissionNum; i++) {
			// ","[0] is the comma character.
			string[] missionText = text [i].Split (","[0]);
			// Columns: 0 area, 1 stage, 2 level, 3-8 deck 1, 9-14 deck 2, 15-16 the two costs,
			// 17-20 icon and model for each enemy, 21 the shared max HP, 22 the reward.
			mission[i].area = int.Parse (missionText [0]);
			mission[i].stage = int.Parse (missionText [1]);
			mission[i].level = int.Parse (missionText [2]);
			// デッキ1
			for (int j = 0; j < CardSetNum; j++) {
				mission[i].deck [0, j] = int.Parse (missionText [j + 3]);
			}
			// The attribute must be computed after the deck is filled, because it reads the card
			// IDs.
			setMissionAtrInt (i, 0);

			// デッキ2
			for (int j = 0; j < CardSetNum; j++) {
				mission[i].deck [1, j] = int.Parse (missionText [j + 9]);
			}
			setMissionAtrInt (i, 1);

			// コスト
			for (int j = 0; j < 2; j++) {
				mission[i].cost [j] = int.Parse (missionText [j + 15]);
			}

			// アイコン
			mission[i].icon [0] = missionText [17];
			mission[i].model [0] = missionText [18];
			mission[i].icon [1] = missionText [19];
			mission[i].model [1] = missionText [20];
			mission[i].maxHp = int.Parse(missionText [21]);
			mission[i].jewel = int.Parse(missionText [22]);
		}
	}

	/// <summary>
	/// Picks the most common attribute among the six cards of one enemy deck. Attributes are
	/// expected to be 3, 4 or 5 and are counted at index attribute - 3; any other value throws
	/// IndexOutOfRangeException.
	/// </summary>
	private void setMissionAtrInt(int missionN, int deckN)
	{
		int[] atrnum = new int[3];

		for (int i = 0; i < CardSetNum; i++) {
			int tmp = cd.GetCardAtrInt(cd.GetCardPos(mission [missionN].deck [deckN, i]));
			atrnum [tmp - 3]++;
		}
		// Ties go to the lower attribute: counts {2, 2, 2} give 3, and {1, 3, 2} give 4.
		int num = (atrnum[0] >= atrnum[1]) ? 0 : 1;
		num = (atrnum [num] >= atrnum [2]) ? num : 2;

		mission [missionN].atr [deckN] = num + 3;
	}

	private void initStructMissionEnemy ()
	{
		for (int i = 0; i < MissionNum; i++) {
			mission [i].deck = new int[2, CardSetNum];
			mission [i].cost = new int[2];
			mission [i].atr = new int[2];
			mission [i].icon = new string[2];
			mission [i].model = new string[2];
		}
	}

	/// <summary>
	/// Slot 0 is the area banner list and slot 1 the mission list. These values equal the upper
	/// scroll limits in MoveList, so both lists start at the top.
	/// </summary>
	private void initSwipePosition()
	{
		pd.SetSwipePosition(0, new Vector3(0.0f, BannerSetP_GapY - 8.0f, 0.0f));
		pd.SetSwipePosition(1, new Vector3(MissSetP_GapX, 0.0f, 0.0f));
	}
	
	/// <summary>
	/// Sets MissListNum_H and the arrow visibility for the new mode. A list of five items or fewer
	/// is clamped to 4 and shows no arrows; a longer list starts with only the down arrow. Modes
	/// not listed leave the arrows untouched.
	/// </summary>
	private void initCharListData ()
	{
		switch (missionMode) {
		case MissionMode.GameSelect:
			hideArrow ();
			break;
		case MissionMode.MissionStart:
			// With MissionBannerNum at 8, this branch always shows the down arrow.
			MissListNum_H = MissionBannerNum;
			if (MissListNum_H <= 4) {
				MissListNum_H = 4;
				hideArrow ();
			} else {
				hideArrowUp ();
				dispArrowDown ();
			}
			break;
		case MissionMode.MissionSelect:
			MissListNum_H = missionDispCnt - 1;
			if (MissListNum_H <= 4) {
				MissListNum_H = 4;
				hideArrow ();
			} else {
				hideArrowUp ();
				dispArrowDown ();
			}
			break;
		case MissionMode.NetworkSelect:
			MissListNum_H = roomDispCnt - 1;
			if (MissListNum_H <= 4) {
				MissListNum_H = 4;
				hideArrow ();
			} else {
				hideArrowUp ();
				dispArrowDown ();
			}
			break;
		}
	}

	/// <summary>
	/// Scrolls every item of the current list by moveY, clamping on the first item. For a
	/// MissionSelect list of 10 buttons on a 480-high screen, MissListNum_H is 9, so the first
	/// button's y stays between 0 and 88 * 6 + 24 = 552.
	/// </summary>
	public void MoveList(float moveY)
	{
		int num;
		string findName;
		float upperLimit;
		float lowerLimit;
		if (missionMode == MissionMode.MissionStart) {
			num = MissionBannerNum;
			findName = "MissionBanner";
			upperLimit = BannerSetP_GapY - 8.0f;
			// On a 480-high screen this is 104 * 5 + 104 - 8 = 616, and the upper limit of 96
			// matches initSwipePosition.
			lowerLimit = BannerSetP_GapY * (MissListNum_H - 3) + BannerSetP_GapY - 0.016666668f * Screen.height;
		} else if (missionMode == MissionMode.MissionSelect) {
			num = missionDispCnt;
			findName = "Mission";
			upperLimit = 0.0f;
			lowerLimit = MissSetP_GapY * (MissListNum_H - 3) + 0.05f * Screen.height;
		} else {
			num = roomDispCnt;
			findName = "Room";
			upperLimit = 0.0f;
			lowerLimit = MissSetP_GapY * (MissListNum_H - 3) + 0.05f * Screen.height;
		}
		for (int i = 0; i < num; i++) {
			GameObject goMissPos = GameObject.Find (findName + i);
			Vector3 posMP = goMissPos.transform.localPosition;
			// The clamp is decided on item 0, and the corrected moveY then applies to every item,
			// which keeps their spacing.
			if (i == 0) {
				// Reaching or passing a limit snaps to it and hides that side's arrow; any
				// position between the limits shows both arrows.
				if ((posMP.y + moveY) <= upperLimit) {
					moveY = upperLimit - posMP.y;
					hideArrowUp ();
				} else if ((posMP.y + moveY) >= lowerLimit) {
					moveY = lowerLimit - posMP.y;
					hideArrowDown ();
				} else {
					dispArrow ();
				}
			}
			posMP.y += moveY;
			goMissPos.transform.localPosition = posMP;

			// Only the first item's position is saved, because the lists are rebuilt relative to
			// it. Room list positions are not saved.
			if (i == 0) {
				if (missionMode == MissionMode.MissionStart) {
					pd.SetSwipePosition(0, posMP);
				} else if (missionMode == MissionMode.MissionSelect) {
					pd.SetSwipePosition(1, posMP);
				}
			}
		}
	}

	public bool IsSwipeEnable()
	{
		if (missionMode == MissionMode.MissionSelect) {
			return true;
		} else if (missionMode == MissionMode.MissionStart) {
			return true;
		} else if (missionMode == MissionMode.NetworkSelect) {
			return true;
		}
		return false;
	}

	private void clearTouchData()
	{
		// Resets the TouchManager on the Receiver object after each screen change.
		TouchManager tm = GameObject.Find ("Receiver").GetComponent<TouchManager> ();
		tm.InitTouchData ();
	}

	private void dispArrow()
	{
		dispArrowUp ();
		dispArrowDown ();
	}

	private void dispArrowUp()
	{
		Image imgGuide = GameObject.Find ("ArrowUp").GetComponent<Image> ();
		imgGuide.enabled = true;
	}

	private void dispArrowDown()
	{
		Image imgGuide = GameObject.Find ("ArrowDown").GetComponent<Image> ();
		imgGuide.enabled = true;
	}

	private void hideArrow ()
	{
		hideArrowUp ();
		hideArrowDown ();
	}
	
	private void hideArrowUp ()
	{
		Image imgGuide = GameObject.Find ("ArrowUp").GetComponent<Image> ();
		imgGuide.enabled = false;
	}

	private void hideArrowDown ()
	{
		Image imgGuide = GameObject.Find ("ArrowDown").GetComponent<Image> ();
		imgGuide.enabled = false;
	}

	/// <summary>
	/// Prepares a two-player online battle: both enemy model slots get the same fixed model, HP
	/// indices 1 and 2 get 100, the jewel rate is 0 and there are two rounds, then the battle scene
	/// loads.
	/// </summary>
	public void OnlineBattleStart()
	{
		cd.SetEnemyModelName ("RuinKnight", 0);
		cd.SetEnemyModelName ("RuinKnight", 1);

		for (int i = 0; i < 2; i++) {
			cd.SetBattlePlayerHpMax (100, i + 1);
		}

		cd.SetBattleJewelRate (0);
		pd.SetBattlePlayerNum (2);
		pd.SetOnlineBattleFlag(true);
		pd.SetBattleRoundNum (VsPlayerBattleRoundNum);

		SingletonMonoBehavior <AudioManager>.Instance.StopBGM ();
		SceneManager.LoadScene("battle");
	}

	/// <summary>
	/// Copies the selected deck into battle slot 0 and the mission's two enemy decks into slots 1
	/// and 2, with their attributes, models, HP and reward, for a three-participant, three-round
	/// battle.
	/// </summary>
	public void PushStartButton()
	{
		SingletonMonoBehavior <AudioManager>.Instance.PlaySE ("tap");
		// selectMissionNum is an index into mission[], set through SetSelectMissionNumber.
		cd.SetMissionNum (mission [selectMissionNum].area, mission [selectMissionNum].stage);
		for (int i = 0; i < CardSetNum; i++) {
			cd.SetBattleDeckCardID(cd.GetDeckCardID(selectDeckNum, i), 0, i);
		}
		cd.SetBattleDeckAttribute(cd.GetDeckAtrInt(selectDeckNum), 0);

		for (int i = 0; i < CardSetNum; i++) {
			cd.SetBattleDeckCardID(mission [selectMissionNum].deck [0, i], 1, i);
		}
		cd.SetBattleDeckAttribute(mission [selectMissionNum].atr [0], 1);

		for (int i = 0; i < CardSetNum; i++) {
			cd.SetBattleDeckCardID(mission [selectMissionNum].deck [1, i], 2, i);
		}
		cd.SetBattleDeckAttribute(mission [selectMissionNum].atr [1], 2);

		cd.SetEnemyModelName (mission [selectMissionNum].model [0], 0);
		cd.SetEnemyModelName (mission [selectMissionNum].model [1], 1);

		// Only indices 1 and 2, the two enemies, get the mission's max HP here.
		for (int i = 0; i < 2; i++) {
			cd.SetBattlePlayerHpMax (mission [selectMissionNum].maxHp, i + 1);
		}

		cd.SetBattleJewelRate (mission [selectMissionNum].jewel);
		pd.SetBattlePlayerNum (3);
		pd.SetOnlineBattleFlag(false);
		pd.SetBattleRoundNum (VsCpuBattleRoundNum);

		// When the tutorial data equals 1, it advances to 2 and the tutorial scene loads instead,
		// with the music left playing.
		if (pd.GetTutorialData() == 1) {
			pd.SetTutorialData (2);
			SceneManager.LoadScene("tutorial");
		} else {
			SingletonMonoBehavior <AudioManager>.Instance.StopBGM ();
			SceneManager.LoadScene("battle");
		}
	}

	public void PushBackButton ()
	{
		// DeckSelect returns to the area's mission list, resetting missionDispCnt so the rebuilt
		// list counts from zero, and resetting the deck choice to deck 0. In GameSelect and
		// DeckSelect's online counterpart there is no branch, so nothing happens and no sound
		// plays.
		if (missionMode == MissionMode.DeckSelect) {
			missionDispCnt = 0;
			SetSelectDeckNumber(0);
			setGameModeMissionSelect ();
			SingletonMonoBehavior <AudioManager>.Instance.PlaySE ("tap");
		} else if (missionMode == MissionMode.MissionSelect) {
			SetGameModeMissionStart ();
			SingletonMonoBehavior <AudioManager>.Instance.PlaySE ("tap");
		} else if (missionMode == MissionMode.MissionStart) {
			SetGameModeGameSelect ();
			SingletonMonoBehavior <AudioManager>.Instance.PlaySE ("tap");
		} else if (missionMode == MissionMode.NetworkDeckSelect) {
			SetGameModeGameSelect ();
			SingletonMonoBehavior <AudioManager>.Instance.PlaySE ("tap");
		} else if (missionMode == MissionMode.NetworkSelect) {
			// NetworkSelect returns to NetworkDeckSelect, which disconnects from the network on
			// entry.
			SetGameModeNetworkDeckSelect ();
			SingletonMonoBehavior <AudioManager>.Instance.PlaySE ("tap");
		}
	}

	public void PushConnectButton ()
	{
		SetGameModeNetworkSelect ();
		SingletonMonoBehavior <AudioManager>.Instance.PlaySE ("tap");
	}

	public void PushRoomButon ()
	{
		SingletonMonoBehavior <AudioManager>.Instance.PlaySE ("tap");
		nm.PushRoomButton ();
	}

	public void PushListButton ()
	{
		SingletonMonoBehavior <AudioManager>.Instance.PlaySE ("tap");
		nm.UpdateHostList ();
	}

	public void SelectRoomButton (HostData host)
	{
		// Connects by the host's guid. Unlike the other handlers, this one plays no tap sound.
		nm.ConnectToServer(host.guid, false);
	}

	public bool IsMissionButtonEnable()
	{
		if (missionMode == MissionMode.MissionSelect) {
			return true;
		}
		return false;
	}

	public bool IsRoomButtonEnable()
	{
		if (missionMode == MissionMode.NetworkSelect) {
			return true;
		}
		return false;
	}

	public void SetSelectMissionNumber(int missNum)
	{
		selectMissionNum = missNum;
	}

	public void SetSelectDeckNumber(int deckNum)
	{
		selectDeckNum = deckNum;
	}

	public int GetSelectDeckNumber()
	{
		return selectDeckNum;
	}

	/// <summary>
	/// Sets the replay button tint from PlayerData's replay number: 0 is grey, 1 white, 2 cyan, and
	/// any other value grey.
	/// </summary>
	private Color GetReplayButtonColor()
	{
		Color col = Color.gray;
		switch (pd.GetReplayNumber ()) {
		case 0:
			col = Color.gray;
			break;
		case 1:
			col = Color.white;
			break;
		case 2:
			col = Color.cyan;
			break;
		}
		return col;
	}
}
