/*
 * Drives the option screen as a small mode machine. Start caches the PlayerData component, sets
 * the title and footer, and enters Select mode. Each SetGameMode method stores the mode and calls
 * a setLayout method. That method hides the other modes' widgets and shows its own by enabling
 * scene objects it finds by name, so every name used here must exist in the scene. In Select, two
 * banners are instantiated and report their index back through PushOptionBanner. Update picks up
 * the name typed on the touch keyboard, and all text is re-read from pd.IsLanguageEnglish on each
 * rebuild.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionManager : MonoBehaviour {
	/// <summary>
	/// Screen state. Update acts only in Profile, and PushBackButton returns to Select from every
	/// mode except Select itself.
	/// </summary>
	public enum GameMode{
		Select,			//モード選択
		DataReset,		//データリセット
		Credit,			//クレジット
		Profile,		//プロフィール
	}
	//==============================
	// 変数宣言
	//==============================
	const int GameButtonMaxNum = 9;
	const float ScreenX = 800.0f;
	const float ScreenY = 480.0f;
	/// <summary>
	/// Count of banners built by setSelectBanner and destroyed by hideSelectBanner. It must not
	/// exceed the two entries of OptionText and OptionText_EN, which are indexed by banner number.
	/// </summary>
	const int OptionBannerNum = 2;
	/// <summary>
	/// Maximum number of characters kept when Update saves the player name.
	/// </summary>
	const int NameStringMaxNum = 10;

	/// <summary>
	/// Cloned once per banner. It must carry an OptionBanner component and children at
	/// OptionButton/OptionImage and OptionButton/OptionText.
	/// </summary>
	public GameObject OptionBannerPrefab;
	public GameObject DeleteYesNoBannerPrefab;

	/// <summary>
	/// Override sprites for banner 0 and banner 1 respectively.
	/// </summary>
	public Sprite Banner0Sprite;
	public Sprite Banner1Sprite;

	/// <summary>
	/// Banner labels indexed by banner number. OptionText_EN holds the English labels in the same
	/// order, so index 0 is the profile/settings banner and index 1 is credits.
	/// </summary>
	string[] OptionText = new string[] {
		"設定",
		"クレジット",
	};
	string[] OptionText_EN = new string[] {
		"Configuration",
		"Credit",
	};
	/// <summary>
	/// Credit listing shown by setCreditString. CreditText_EN is its English counterpart, chosen
	/// when the language setting is English.
	/// </summary>
	string CreditText =
		"山田 太郎\n\n" +
		"ジュエルセイバーFREE (株式会社ブリリアントサービス)\n" +
		"http://www.jewel-s.jp/\n\n" +
		"Deportivo (ONE OR EIGHT inc.)\n" +
		"Ruin Knight (Fantasy Tales)\n" +
		"ICOOON MONO\n" +
		"Make Your Fantasy Game - Fantasy Environment Assets\n(xiaolianhuastudio)\n" +
		"Shuriken Magic Effect Pack (Kalamona)\n" +
		"Easy Touch 3.1 (Hedgehog Team)\n" + 
		"M a s u c u, Anonyment, PANICPUMPKIN\n" + 
		"M+ OUTLINE FONTS (鈴木一郎)"
		;
	string CreditText_EN =
		"Taro Yamada\n\n" +
		"JewelSaviorFREE (BRILLIANTSERVICE CO.,LTD.)\n" +
		"http://www.jewel-s.jp/\n\n" +
		"Deportivo (ONE OR EIGHT inc.)\n" +
		"Ruin Knight (Fantasy Tales)\n" +
		"ICOOON MONO\n" +
		"Make Your Fantasy Game - Fantasy Environment Assets\n(xiaolianhuastudio)\n" +
		"Shuriken Magic Effect Pack (Kalamona)\n" +
		"Easy Touch 3.1 (Hedgehog Team)\n" + 
		"M a s u c u, Anonyment, PANICPUMPKIN\n" + 
		"M+ OUTLINE FONTS (Ichiro Suzuki)"
		;

	/// <summary>
	/// Starts at the enum default, Select, until Start calls SetGameModeSelect.
	/// </summary>
	GameMode gameMode;

	/// <summary>
	/// Vertical spacing between banners, set from the screen height in Start.
	/// </summary>
	float BannerSetP_GapY;

	/// <summary>
	/// On-screen keyboard handle. It is null until PushNameChangeButton opens it, and Update polls
	/// it while in Profile.
	/// </summary>
	TouchScreenKeyboard keyboard;
	/// <summary>
	/// Prefill text for the keyboard. It is loaded from PlayerData in Start and replaced by the raw
	/// keyboard text when input completes.
	/// </summary>
	string inputName;
	PlayerData pd;

	//==============================
	// Use this for initialization
	void Start () {

		// Every later text, name and statistics query goes through this cached reference, so Start
		// must run before any button handler.
		pd = GameObject.Find("PlayerData").GetComponent<PlayerData>();

		// The gap scales with screen height. With a 480-pixel screen it is about 104, so
		// setSelectBanner puts banner 1 at y ≈ -112.
		BannerSetP_GapY = 0.21666667f*Screen.height;

		inputName = pd.GetPlayerName ();
		// The footer card and jewel counts are refreshed from PlayerData before the footer text is
		// set below.
		pd.UpdateFooterInfoCard();
		pd.UpdateFooterInfoJewel();

		Text indexText = GameObject.Find ("IndexText").GetComponent<Text> ();
		// setOptionLanguage repeats this title and footer step after a language flip.
		indexText.text = pd.IsLanguageEnglish () ? "OPTION" : "設定";
		GetComponent<FooterManager> ().SetFooterText();

		// Building the Select layout also hides every Profile and Credit element that starts out
		// visible in the scene.
		SetGameModeSelect();
	}
	
	// Update is called once per frame
	void Update () {
		// Only Profile mode polls the keyboard. Once it reports done, the name is truncated and
		// saved, and the Profile layout is rebuilt so the new name is shown.
		if (gameMode == GameMode.Profile) {
			if (keyboard != null && keyboard.done) {
				inputName = keyboard.text;
				// Keeps at most NameStringMaxNum characters: a 14-character entry saves its first
				// 10, and a 6-character entry is kept whole. Mathf.Min stops Substring from
				// running past the end.
				string nameCut = inputName.Substring(0, Mathf.Min(inputName.Length, NameStringMaxNum));
				pd.SavePlayerName(nameCut);
				// Rebuilding Profile reruns setProfileData, which reads the saved name back from
				// PlayerData.
				SetGameModeProfile ();
			}
		}

	}
	//--------------------------------------------------------------------
	// 処理名: SetGameModeSelect
	// 処理概要: モードを[Select]に設定
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	public void SetGameModeSelect() {
		gameMode = GameMode.Select;
		setLayoutSelect ();
	}
	//--------------------------------------------------------------------
	// 処理名: SetGameModeCredit
	// 処理概要: モードを[Credit]に設定
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void SetGameModeCredit() {
		gameMode = GameMode.Credit;
		setLayoutCredit ();
	}
	//--------------------------------------------------------------------
	// 処理名: SetGameModeProfile
	// 処理概要: モードを[Profile]に設定
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void SetGameModeProfile() {
		gameMode = GameMode.Profile;
		setLayoutProfile ();
	}

	//--------------------------------------------------------------------
	// 処理名: setLayoutSelect
	// 処理概要: 画面配置の設定を行う(Select)
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void setLayoutSelect() {
		// Clears the Credit and Profile widgets before the Select widgets are shown.
		// hideSelectBanner destroys the earlier banner clones so setSelectBanner does not pile up
		// duplicates; the other hide calls only toggle enabled flags.
		hideSelectBanner ();
		hideOptionString ();
		hideProfileData();
		hideNameChangeButton();
		hideLanguageButton();
		hidePrivacyButton();

		setSelectHeader ();
		setSelectBanner ();
		setOtherGameButton ();
	}
	//--------------------------------------------------------------------
	// 処理名: setLayoutCredit
	// 処理概要: 画面配置の設定を行う(Credit)
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void setLayoutCredit() {
		// Hides only the Select widgets and leaves Profile widgets untouched. This relies on
		// Credit being entered from Select, where those widgets are already hidden.
		hideSelectBanner ();
		hideOtherGameButton ();

		setCreditHeader ();
		setCreditString ();
	}
	//--------------------------------------------------------------------
	// 処理名: setLayoutProfile
	// 処理概要: 画面配置の設定を行う(Profile)
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void setLayoutProfile() {
		// Also reached through setOptionLanguage while already in Profile, to redraw the Profile
		// text in the new language.
		hideSelectBanner ();
		hideOtherGameButton ();

		setProfileHeader ();
		setNameChangeButton ();
		setLanguageButton();
		setPrivacyButton ();
		setProfileData ();
	}
	//--------------------------------------------------------------------
	// 処理名: hideSelectLayout
	// 処理概要: 選択画面の配置の非表示を行う
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void hideSelectLayout() {
		// Called by PushOptionBanner before the target mode's own layout, which repeats these same
		// two hide steps.
		hideSelectBanner ();
		hideOtherGameButton ();
	}
	//--------------------------------------------------------------------
	// 処理名: setSelectHeader
	// 処理概要: ヘッダーの設定を行う(Select)
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void setSelectHeader() {
		Text infoText = GameObject.Find ("InfoText").GetComponent<Text> ();
		infoText.text = (pd.IsLanguageEnglish()) ? "Setting and the player's name,\ndo the credit browsing." : "プレイヤー名の設定や、\nクレジットの閲覧を行います。";
		// The back button is gray in Select, where PushBackButton does nothing, and white in
		// Credit and Profile.
		GameObject.Find ("BackButton").GetComponent<Image> ().color = Color.gray;
		// The replay button color follows pd.GetReplayNumber through GetReplayButtonColor. All
		// three header setters apply it.
		GameObject.Find ("ReplayButton").GetComponent<Image> ().color = GetReplayButtonColor ();
	}
	//--------------------------------------------------------------------
	// 処理名: setCreditHeader
	// 処理概要: ヘッダーの設定を行う(Credit)
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void setCreditHeader() {
		Text infoText = GameObject.Find ("InfoText").GetComponent<Text> ();
		infoText.text = (pd.IsLanguageEnglish()) ? "The data that was used,\nis the people that have been produced." : "使用させていただいた素材と、\n素材を制作された方々です。";
		GameObject.Find ("BackButton").GetComponent<Image> ().color = Color.white;
		GameObject.Find ("ReplayButton").GetComponent<Image> ().color = GetReplayButtonColor ();
	}
	//--------------------------------------------------------------------
	// 処理名: setProfileHeader
	// 処理概要: ヘッダーの設定を行う(Profile)
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void setProfileHeader() {
		Text infoText = GameObject.Find ("InfoText").GetComponent<Text> ();
		infoText.text = (pd.IsLanguageEnglish()) ? "Tap the Edit button,\nyou can edit the player name." : "変更ボタンをタップすると、\nプレイヤー名を変更できます。";
		GameObject.Find ("BackButton").GetComponent<Image> ().color = Color.white;
		GameObject.Find ("ReplayButton").GetComponent<Image> ().color = GetReplayButtonColor ();
	}
	//--------------------------------------------------------------------
	// 処理名: setSelectBanner
	// 処理概要: バナーの設定を行う
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void setSelectBanner() {
		// Banners are parented to the scene object named Canvas.
		GameObject canvas = GameObject.Find ("Canvas");

		//バナー数分のバナーを作成
		for (int banCnt = 0;banCnt < OptionBannerNum;banCnt++) {
			GameObject ban = (GameObject)Instantiate (OptionBannerPrefab);
			OptionBanner script = ban.GetComponent<OptionBanner> ();
			// The name OptionBanner<n> is the only link hideSelectBanner has to find and destroy
			// this clone.
			ban.name = "OptionBanner" + banCnt;
			// worldPositionStays is true, but local position, scale and rotation are overwritten
			// right after, so the prefab's own transform does not carry over.
			ban.transform.SetParent (canvas.transform, true);
			// Banner n is placed at y = -(gap * n) - 8, so banner 0 sits at -8 and banner 1 one
			// gap lower.
			ban.transform.localPosition = new Vector3 (0.0f, -1.0f * BannerSetP_GapY * banCnt - 8.0f, 0.0f);//位置設定
			ban.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
			ban.transform.localRotation = Quaternion.Euler (0, 0, 0);	//回転なし
			Image ba = ban.transform.FindChild ("OptionButton/OptionImage").gameObject.GetComponent<Image> ();     
			if (banCnt == 0) {
				ba.overrideSprite = Banner0Sprite;
			} else {
				ba.overrideSprite = Banner1Sprite;
			}
			// The index becomes the banner's button ID, which PushOptionBanner maps to Profile (0)
			// or Credit (1).
			script.SetButtonID (banCnt);

			Text text = ban.transform.FindChild ("OptionButton/OptionText").gameObject.GetComponent<Text> ();       
			text.text = (pd.IsLanguageEnglish()) ? OptionText_EN [banCnt] : OptionText [banCnt];

		}
	}
	//--------------------------------------------------------------------
	// 処理名: hideSelectBanner
	// 処理概要: バナーの非表示を行う
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void hideSelectBanner() {
		// Looks the banners up by the names given in setSelectBanner.
		for(int banCnt = 0; banCnt < OptionBannerNum; banCnt++) {
			Destroy (GameObject.Find ("OptionBanner" + banCnt));
		}
	}
	//--------------------------------------------------------------------
	// 処理名: setOtherGameButton
	// 処理概要: ゲームボタンの設定を行う
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void setOtherGameButton() {
		// Enables the Image on GameButton0 through GameButton8. Find returns null for a missing
		// name, so all nine objects must exist.
		for (int otherBtn = 0;otherBtn < GameButtonMaxNum;otherBtn++) {
			GameObject.Find ("GameButton" + otherBtn).GetComponent<Image> ().enabled = true;
		}
	}
	//--------------------------------------------------------------------
	// 処理名: hideOtherGameButton
	// 処理概要: ゲームボタンの非表示を行う
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void hideOtherGameButton() {
		for (int otherBtn = 0;otherBtn < GameButtonMaxNum;otherBtn++) {
			GameObject.Find ("GameButton" + otherBtn).GetComponent<Image> ().enabled = false;
		}
	}
	//--------------------------------------------------------------------
	// 処理名: PushAppButton
	// 処理概要: 他ゲームのストアページを開く
	// 引数: arg1	: ゲームボタンの番号
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	public void PushAppButton(int appBtn) {
		// Maps a button's link number to a store page opened with Application.OpenURL. Indices 0
		// to 8 match the nine game buttons; any other value opens nothing.
		switch (appBtn) {
		case 0:
			Application.OpenURL ("https://play.google.com/store/apps/details?id=jaltavio.k.ChildofGaia");
			break;
		case 1:
			Application.OpenURL ("https://play.google.com/store/apps/details?id=jaltavio.k.countries");
			break;
		case 2:
			Application.OpenURL ("https://play.google.com/store/apps/details?id=jaltavio.k.japan");
			break;
		case 3:
			Application.OpenURL ("https://play.google.com/store/apps/details?id=jaltavio.k.makaigamewatch");
			break;
		case 4:
			Application.OpenURL ("https://play.google.com/store/apps/details?id=jaltavio.k.hegassenYoshitora");
			break;
		case 5:
			Application.OpenURL ("https://play.google.com/store/apps/details?id=jaltavio.k.stereobullet");
			break;
		case 6:
			Application.OpenURL ("https://play.google.com/store/apps/details?id=jaltavio.k.happycountry");
			break;
		case 7:
			Application.OpenURL ("https://play.google.com/store/apps/details?id=jaltavio.k.tokyogames");
			break;
		case 8:
			Application.OpenURL ("https://play.google.com/store/apps/details?id=jaltavio.k.sens");
			break;
		}
	}
	//--------------------------------------------------------------------
	// 処理名: setProfileData
	// 処理概要: プロフィール情報の設定を行う
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void setProfileData() {

		// The win, loss and draw counts are held as floats so the percentage below uses
		// floating-point division.
		float win = pd.GetWinNum ();
		float lose = pd.GetLoseNum ();
		float cont = pd.GetDrawNum ();
		// Win percentage over all games played: 3 wins, 1 loss and 0 draws gives 75. With no games
		// the guard gives 0 instead of dividing by zero. The (int) casts in the text truncate, so
		// 2 wins out of 3 shows 66.
		float wp = ((win + lose + cont) == 0) ? 0 : (win / (win + lose + cont) * 100.0f);

		GameObject.Find ("ProfileImage").GetComponent<Image> ().enabled = true;
		Text pfText = GameObject.Find ("ProfileText").GetComponent<Text> ();
		// Both language branches read the player name from PlayerData at build time, so a name
		// saved in Update appears once the layout is rebuilt.
		pfText.text = (pd.IsLanguageEnglish()) ? 
						("Player name :\n" + pd.GetPlayerName() + "\n\n" +
						"Online Battle :\n" +
						"Win " + (int)win + " Lose " + (int)lose + " Draw " + (int)cont + "  WP " + (int)wp + " %"
						) : 
						("プレイヤー名 :\n" + pd.GetPlayerName() + "\n\n" +
							"オンライン対戦 :\n" +
							(int)win + " 勝 " + (int)lose + " 敗 " + (int)cont + " 分   勝率 " + (int)wp + " %"
						);
		pfText.enabled = true;
	}
	//--------------------------------------------------------------------
	// 処理名: hideProfileData
	// 処理概要: プロフィール情報の非表示を行う
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void hideProfileData() {
		GameObject.Find ("ProfileImage").GetComponent<Image> ().enabled = false;
		GameObject.Find ("ProfileText").GetComponent<Text> ().enabled = false;
	}
	//--------------------------------------------------------------------
	// 処理名: setCreditString
	// 処理概要: クレジットテキストの設定を行う
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void setCreditString() {
		Text credit = GameObject.Find ("CreditText").GetComponent<Text> ();
		// The credit block is swapped as a whole text for the current language.
		credit.text = (pd.IsLanguageEnglish()) ? CreditText_EN : CreditText;
		credit.enabled = true;
	}
	//--------------------------------------------------------------------
	// 処理名: hideOptionString
	// 処理概要: 文字列テキストの非表示を行う
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void hideOptionString() {
		// Hides the credit text, the only Credit-specific widget besides the header.
		GameObject.Find ("CreditText").GetComponent<Text> ().enabled = false;
	}
	//--------------------------------------------------------------------
	// 処理名: PushOptionBanner
	// 処理概要: オプションボタン押下処理
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	public void PushOptionBanner(int buttonID) {
		// Every button handler here plays the tap sound at volume 0.4 through the AudioManager
		// singleton.
		SingletonMonoBehavior<AudioManager>.Instance.PlaySE ("tap", 0.4f);
		// Select widgets are hidden before the switch. An ID other than 0 or 1 would hide them and
		// enter no new layout, with gameMode still Select.
		hideSelectLayout ();
		switch (buttonID) {
		case 0:
			SetGameModeProfile ();
			break;
		case 1:
			SetGameModeCredit ();
			break;
		}
	}
	//--------------------------------------------------------------------
	// 処理名: PushPrivacyButton
	// 処理概要: プライバシー情報ボタン押下処理
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	public void PushPrivacyButton() {
		SingletonMonoBehavior<AudioManager>.Instance.PlaySE ("tap", 0.4f);
		// Opens the privacy policy page with Application.OpenURL after the tap sound.
		Application.OpenURL("https://games.example/privacypolicy");
	}
	//--------------------------------------------------------------------
	// 処理名: setPrivacyButton
	// 処理概要: プライバシーボタンの設定をする
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void setPrivacyButton() {	
		GameObject.Find ("PrivacyButton").GetComponent<Image> ().enabled = true;
		GameObject.Find ("PrivacyText").GetComponent<Text> ().enabled = true;
	}
	//--------------------------------------------------------------------
	// 処理名: hidePrivacyButton
	// 処理概要: プライバシーボタンの非表示をする
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void hidePrivacyButton() {	
		GameObject.Find ("PrivacyButton").GetComponent<Image> ().enabled = false;
		GameObject.Find ("PrivacyText").GetComponent<Text> ().enabled = false;
	}
	/// <summary>
	/// The name change button is toggled only through its Image. The Profile layout shows it and
	/// the Select layout hides it.
	/// </summary>
	void setNameChangeButton() {	
		GameObject.Find ("NameChangeButton").GetComponent<Image> ().enabled = true;
	}
	void hideNameChangeButton() {	
		GameObject.Find ("NameChangeButton").GetComponent<Image> ().enabled = false;
	}
	public void PushNameChangeButton() {
		SingletonMonoBehavior<AudioManager>.Instance.PlaySE ("tap", 0.4f);
		// Opens the system keyboard prefilled with the current name. Update collects the result,
		// but only while gameMode is Profile.
		keyboard = TouchScreenKeyboard.Open (inputName, TouchScreenKeyboardType.Default);
	}
	void setLanguageButton() {	
		GameObject.Find ("LanguageButton").GetComponent<Image> ().enabled = true;
		GameObject.Find ("LanguageImage").GetComponent<Image> ().enabled = true;
		Text languageText = GameObject.Find ("LanguageText").GetComponent<Text> ();
		// The label shows the current language code, EN or JP.
		languageText.text = (pd.IsLanguageEnglish()) ? "EN" : "JP";
		languageText.enabled = true;
	}
	void hideLanguageButton() {	
		GameObject.Find ("LanguageButton").GetComponent<Image> ().enabled = false;
		GameObject.Find ("LanguageImage").GetComponent<Image> ().enabled = false;
		GameObject.Find ("LanguageText").GetComponent<Text> ().enabled = false;
	}
	public void PushLanguageChangeButton() {
		// The stored language is flipped first, so the label and the rebuilt layout both read the
		// new setting.
		pd.FlipLanguageSetting ();
		GameObject.Find ("LanguageText").GetComponent<Text> ().text = (pd.IsLanguageEnglish()) ? "EN" : "JP";
		SingletonMonoBehavior<AudioManager>.Instance.PlaySE ("tap", 0.4f);
		// Rebuilds the Profile text, title and footer in the new language, and the screen stays in
		// Profile.
		setOptionLanguage();
	}
	//--------------------------------------------------------------------
	// 処理名: setOptionLanguage
	// 処理概要: オプションの言語設定を行う
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void setOptionLanguage() {
		setLayoutProfile ();
		Text indexText = GameObject.Find ("IndexText").GetComponent<Text> ();
		indexText.text = pd.IsLanguageEnglish () ? "OPTION" : "設定";
		GetComponent<FooterManager> ().SetFooterText();
	}
	//--------------------------------------------------------------------
	// 処理名: PushBackButton
	// 処理概要: 戻るボタン押下処理
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	public void PushBackButton() {
		// Credit, Profile and DataReset each return to Select with a tap sound. In Select no case
		// matches, so the press makes no sound and changes nothing.
		switch (gameMode) {
		case GameMode.DataReset:
			SingletonMonoBehavior<AudioManager>.Instance.PlaySE ("tap", 0.4f);
			SetGameModeSelect ();
			break;
		case GameMode.Credit:
			SingletonMonoBehavior<AudioManager>.Instance.PlaySE ("tap", 0.4f);
			SetGameModeSelect ();
			break;
		case GameMode.Profile:
			SingletonMonoBehavior<AudioManager>.Instance.PlaySE ("tap", 0.4f);
			SetGameModeSelect ();
			break;
		}
	}
	//--------------------------------------------------------------------
	Color GetReplayButtonColor() {
		// Replay number 0 gives gray, 1 gives white and 2 gives cyan; any other value keeps the
		// initial gray.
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
