/*
 * Shows one guide image per tutorial step, starting from the step stored in PlayerData. Update
 * runs a per-step state machine in which dispSet makes each step's setup (image, header, footer,
 * icon highlight) run once. After that setup, steps 0 and 2 wait 3 seconds and then accept a tap.
 * Step 0 moves to step 1 and saves it, and step 2 stops the BGM and loads the battle scene. The
 * other steps only display their content.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// SceneTutorialの処理（ヘルプ表示）
/// </summary>
public class TutorialManager : MonoBehaviour {
	private string tutorialImageName = "tutorial";	// チュートリアル画像一種類目の名前
	private const int FooterIconNum = 5;	// フッタアイコンの数
	/// <summary>
	/// Used to build object names of the form "&lt;Name&gt;Button", "F_&lt;Name&gt;Image" and
	/// "F_&lt;Name&gt;Text". The first five are the icons that brightFooterIcon highlights.
	/// </summary>
	private string[] FooterButtonName = new string[] {"Home", "Battle", "Deck", "Summon", "Option", "Back", "Replay"};
	/// <summary>
	/// Matches the array length, so dispFooter enables all seven entries.
	/// </summary>
	private int FooterButtonNum = 7;

	private PlayerData pd;	// プレイヤーデータ
	private int tutorialNum;	// いくつ目の説明を表示するか
	/// <summary>
	/// True while the current step still needs its one-time display setup.
	/// </summary>
	private bool dispSet;	// 表示システム用のセット
	private const float TapWaitTime = 3f;	// 説明表示からどれだけ経ったら諸画面に移行できるようにするか
	private GameObject tutorial;	// 説明オブジェクト
	private float timer;	// 説明表示からの経過時間計測用

	void Start () {
		
		pd = GameObject.Find("PlayerData").GetComponent<PlayerData>();

		tutorial = GameObject.Find("Tutorial");
		tutorialNum = pd.GetTutorialData();
		// Makes the first Update run the setup for the loaded step.
		dispSet = true;

		// インデックス
		Text text = GameObject.Find("IndexText").GetComponent<Text>();
		text.text = pd.IsLanguageEnglish() ? "GUIDE" : "ガイド";
		
		text = GameObject.Find("InfoText").GetComponent<Text>();
		text.text = pd.IsLanguageEnglish() ? "In accordance with the progress,\nto see how to play." : "プレイの進行状況にあわせて、\n遊び方を表示します。";

		GetComponent<FooterManager>().SetFooterText();
	}

	void Update () {
		// Values above 6, and negative values, fall to default, which shows step 6.
		switch (tutorialNum) {
		// 0「最初の画面からゲーム開始」
		case 0:
			if (dispSet) {
				// チュートリアル画像の変更
				Image image = tutorial.GetComponent<Image>();
				image.overrideSprite = GetTutorialImage(0);

				dispSet = false;
			// タップを受け付ける
			} else {
				timer += Time.deltaTime;
				// Clicks count only after more than 3 seconds on this step, so the guide can't be
				// skipped at once.
				if (timer > TapWaitTime && Input.GetMouseButtonDown(0)) {
					// The timer is reset so the next step gets its own wait.
					timer = 0f;
					dispSet = true;
					// 次の説明まで下記のステップを実行
					tutorialNum = 1;
					// 現時点のtutorialNumを保存
					pd.SetTutorialData(tutorialNum);
				}
			}
			break;
		// 1「BattleSelectを選んでブロック・レベルを選択する」
		case 1:
			if (dispSet) {
				Image image = tutorial.GetComponent<Image>();
				image.overrideSprite = GetTutorialImage(1);

				dispHeader();
				// Icon 1 is Battle, highlighted in green.
				brightFooterIcon(1, Color.green);
				dispFooter();
				dispSet = false;
			}
			break;
		// 2「バトル（Battle）に進み、Startボタンでバトルスタート」
		case 2:
			if (dispSet) {
				Image image = tutorial.GetComponent<Image>();
				image.overrideSprite = GetTutorialImage(2);

				dispSet = false;
			// タップを受け付ける
			} else {
				timer += Time.deltaTime;
				if (timer > TapWaitTime && Input.GetMouseButtonDown(0)) {
					timer = 0f;
					// バトル開始
					SingletonMonoBehavior<AudioManager>.Instance.StopBGM();
					// The saved progress stays at 2, which the title screen later sends to battle
					// selection.
					SceneManager.LoadScene("battle");
				}
			}
			break;
		// 3「バトルの勝敗判定に従って、ジュエルを消費してカードを召喚できる」
		case 3:
			if (dispSet) {
				Image image = tutorial.GetComponent<Image>();
				image.overrideSprite = GetTutorialImage(3);

				dispHeader();
				// Icon 3 is Summon.
				brightFooterIcon(3, Color.green);
				dispFooter();
				dispSet = false;
			}
			break;
		// 4「カード管理（Deck）で召喚したカードの管理をできる」
		case 4:
			if (dispSet) {
				Image image = tutorial.GetComponent<Image>();
				image.overrideSprite = GetTutorialImage(4);

				dispHeader();
				// Icon 2 is Deck, used for both steps 4 and 5.
				brightFooterIcon(2, Color.green);
				dispFooter();
				dispSet = false;
			}
			break;
		// 5「ある程度キャラを育てたらブロック・レベルを進めてみる。での注意事項」
		case 5:
			if (dispSet) {
				Image image = tutorial.GetComponent<Image>();
				image.overrideSprite = GetTutorialImage(5);

				dispHeader();
				brightFooterIcon(2, Color.green);
				dispFooter();
				dispSet = false;
			}
			break;
		// 6「バトル中は画面をタップして行動をキャンセルできる」
		default:
		case 6:
			if (dispSet) {
				Image image = tutorial.GetComponent<Image>();
				image.overrideSprite = GetTutorialImage(6);

				dispHeader();
				// Resets the five icons to white instead of highlighting one.
				brightFooterIconAll();
				dispFooter();
				dispSet = false;
			}
			break;
		}
	}

	/// <summary>
	/// チュートリアル画像の取得
	/// </summary>
	private Sprite GetTutorialImage(int tutorialNum) {
		// For example, step 3 loads "Image/tutorial/tutorial3", or "Image/tutorial/tutorial3_en"
		// in English.
		Sprite sprite = pd.IsLanguageEnglish() ? Resources.Load<Sprite>("Image/tutorial/" + tutorialImageName + tutorialNum + "_en") : Resources.Load<Sprite>("Image/tutorial/" + tutorialImageName + tutorialNum);
		return sprite;
	}

	/// <summary>
	/// ヘッダ表示
	/// </summary>
	private void dispHeader() {
		Image bunner;
		// Turns on the header banner, icon and texts, then refreshes the card and jewel counts
		// before showing them.
		bunner = GameObject.Find("BunnerHeader").GetComponent<Image>();
		bunner.enabled = true;
		bunner = GameObject.Find("IndexIcon").GetComponent<Image>();
		bunner.enabled = true;
		Text text;
		text = GameObject.Find("IndexText").GetComponent<Text>();
		text.enabled = true;
		text = GameObject.Find("InfoText").GetComponent<Text>();
		text.enabled = true;

		// フッター情報表示
		pd.UpdateFooterInfoCard();
		pd.UpdateFooterInfoJewel();
		bunner = GameObject.Find("InfoCardImage").GetComponent<Image>();
		bunner.enabled = true;
		bunner = GameObject.Find("InfoJewelImage").GetComponent<Image>();
		bunner.enabled = true;
		text = GameObject.Find("InfoCardData").GetComponent<Text>();
		text.enabled = true;
		text = GameObject.Find("InfoJewelData").GetComponent<Text>();
		text.enabled = true;
	}

	/// <summary>
	/// フッタ表示
	/// </summary>
	private void dispFooter() {
		// フッターの画像表示
		Image bunner;
		bunner = GameObject.Find("BunnerFooter").GetComponent<Image>();
		bunner.enabled = true;

		// フッターボタンを表示
		for (int i = 0; i < FooterButtonNum; i++) {
			bunner = GameObject.Find(FooterButtonName[i] + "Button").GetComponent<Image>();
			bunner.enabled = true;
			bunner = GameObject.Find("F_" + FooterButtonName[i] + "Image").GetComponent<Image>();
			bunner.enabled = true;
			Text text;
			text = GameObject.Find("F_" + FooterButtonName[i] + "Text").GetComponent<Text>();
			text.enabled = true;
		}

        // リプレイボタンの色変更
        GameObject.Find("ReplayButton").GetComponent<Image>().color = GetReplayButtonColor();
    }

	/// <summary>
	/// フッターアイコンを全て白に変更
	/// </summary>
	private void brightFooterIconAll() {
		// アイコンを白に
		for (int i = 0; i < FooterIconNum; i++) {
			// Covers only indexes 0 to 4 (Home to Option); Back and Replay keep their colors.
			brightFooterIcon(i, Color.white);
		}
    }

	/// <summary>
	/// フッターアイコンを指定色に変更
	/// </summary>
	private void brightFooterIcon(int iconNum, Color col) {
		// The button, icon and label all get the same color.
		Image bunner;
		bunner = GameObject.Find(FooterButtonName[iconNum] + "Button").GetComponent<Image>();
		bunner.color = col;
		bunner = GameObject.Find("F_" + FooterButtonName[iconNum] + "Image").GetComponent<Image>();
		bunner.color = col;
		Text text;
		text = GameObject.Find("F_" + FooterButtonName[iconNum] + "Text").GetComponent<Text>();
		text.color = col;
	}

	private Color GetReplayButtonColor() {
		Color color = Color.gray;
		// Uses the same mapping as the summon screen: 0 gives gray, 1 gives white, 2 gives cyan
		// and anything else gives gray.
		switch (pd.GetReplayNumber()) {
		case 0:
			color = Color.gray;
			break;
		case 1:
			color = Color.white;
			break;
		case 2:
			color = Color.cyan;
			break;
		}
		return color;
	}
}
