/*
 * Title screen: sets the localized title and prompt text, starts loading a nend interstitial and
 * waits for a tap. The tap plays a sound and starts a 2-second timer. When the timer runs out, the
 * BGM starts and the saved tutorial progress picks the next scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// SceneTitleの処理
/// </summary>
public class TitleManager : MonoBehaviour {

    /// <summary>
    /// Index 0 is Japanese and index 1 is English, chosen by IsLanguageEnglish.
    /// </summary>
    private string[] TitleText = new string[]{
        "ジュエルセイバー カードバトル",
		"JEWEL SAVIOR CARD BATTLE"
    };

    private string[] TapText = new string[]{
        "画面をタップしてください",
		"TAP TO START"
    };

	/// <summary>
	/// Seconds between the tap and the scene change.
	/// </summary>
	private const float GameModeMoveTime = 2f;

	private float timer;
	private bool moveFlag;

	Text tapText;

	// NEND-広告
	private void loadNendAd() {
		string API_KEY = "YOUR_NEND_API_KEY";
		string API_SPOT_ID = "YOUR_NEND_SPOT_ID";
		NendAdInterstitial.Instance.Load(API_KEY, API_SPOT_ID);
	}

	void Start () {

		loadNendAd();

		//playerデータ読み込み
		PlayerData pd = GameObject.Find("PlayerData").GetComponent<PlayerData>();

		//テキスト
		GameObject.Find("TitleText").GetComponent<Text>().text = pd.IsLanguageEnglish() ? TitleText[1] : TitleText[0];
		GameObject.Find("TapText").GetComponent<Text>().text = pd.IsLanguageEnglish() ? TapText[1] : TapText[0];

		//変数初期化
		timer = 0;
		moveFlag = false;

		//GameObject
		tapText = GameObject.Find("TapText").GetComponent<Text>();
	}

	void Update () {
		//クリックを受けるまでウェイト
		if (!moveFlag) {
			// Once moveFlag is set, further taps are ignored.
			if (Input.GetMouseButtonDown (0)) {
				// SE
				SingletonMonoBehavior<AudioManager>.Instance.PlaySE("jewel", 0.4f);

				moveFlag = true;
			}
		} else {
			//クリックされたら
			timer += Time.deltaTime;

			//シーン移動処理
			if (timer >= GameModeMoveTime) {

				// BGM
				SingletonMonoBehavior<AudioManager>.Instance.PlayBGM("Acid_Jazz_1", true, 0.4f);

				// チュートリアルシーンに遷移
				PlayerData pd = GameObject.Find("PlayerData").GetComponent<PlayerData>();
				// Progress of 2, or of 5 and above, goes to battle selection. Progress of 0, 1, 3
				// or 4 goes to the tutorial.
				if (pd.GetTutorialData() >= 5 || pd.GetTutorialData() == 2) {
					SceneManager.LoadScene("battle_select");
				} else {
					SceneManager.LoadScene("tutorial");
				}
			}
		}
	}
}
