/*
 * Builds the summon screen: on start it reads the PlayerData object, stacks three summon banners
 * on the Canvas and fills in the localized header and footer text. A banner press sends its index
 * to SummonButton. Index 0 plays a Unity Ads video, and if ShowUnityAds returns true a confirm
 * banner appears whose button grants jewels through PushConfirmButton. Indexes 1 and 2 spend
 * jewels, record the summon type on CardData and load the "summon" scene. pd is assigned in Start,
 * and every other method here reads it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// SceneSummonの処理（カード召喚選択＋Unity Ads）
/// </summary>
public class SummonManager : MonoBehaviour {
    
	/// <summary>
	/// Vertical spacing between banners, scaled from 104 units on a 480-unit-tall reference screen
	/// to the real screen height.
	/// </summary>
	private float ButtonSetP_GapY;
	private bool englishFlag;

	/// <summary>
	/// Jewel cost by banner index. Index 0 is the ad banner, which shows no cost.
	/// </summary>
	private int[] SummonCost = new int[] {0, 500, 1000};
	/// <summary>
	/// Japanese banner descriptions by index. They are built from the constants below, so changing
	/// those constants changes the text.
	/// </summary>
	private string[] SummonInfo = new string[] {String.Empty + UnityAdsJewelBase + "ジュエル獲得", "全カードから" + SummonCardNum + "枚召喚", "レアカードから" + SummonCardNum + "枚召喚"};
	private string[] SummonInfo_EN = new string[] {"Get the " + UnityAdsJewelBase + " Jewel", "Summon " + SummonCardNum + " from all cards", "Summon " + SummonCardNum + " from rare cards"};

    private const float ScreenX = 800f;
    private const float ScreenY = 480f;

    public GameObject BannerSummonPrefab;
	public GameObject ConfirmBannerPrefab;
    public Sprite BannerAdsSprite;
    public Sprite Banner1Sprite;
    public Sprite Banner2Sprite;
    const int UnityAdsJewelBase = 500;
	const int SummonBannerNum = 3;
	const int SummonCardNum = 5;

	private PlayerData pd;

	void Start () {

		// For example, a Screen.height of 960 gives 104 / 480 * 960 = 208.
		ButtonSetP_GapY = (104f / ScreenY) * Screen.height;

        //playerデータ読み込み
        pd = GameObject.Find("PlayerData").GetComponent<PlayerData>();

		// Banner text reads pd for the language, so this call must come after pd is assigned.
		setSummonButton();

		// フッター情報表示
		pd.UpdateFooterInfoCard();
		pd.UpdateFooterInfoJewel();

		// 英語判定
		englishFlag = pd.IsLanguageEnglish();

		// インデックス
		Text text = GameObject.Find("IndexText").GetComponent<Text>();
		text.text = englishFlag ? "SUMMON" : "カード召喚";
		


		text = GameObject.Find("InfoText").GetComponent<Text>();
		text.text = englishFlag ? "Summons the card consumes Jewel.\nIt summons the card by tapping the button." : "ジュエルを消費してカードを召喚します。\nボタンをタップしてカードを召喚してください。";
		
		GetComponent<FooterManager>().SetFooterText();

		// Tints the replay button according to the stored replay count.
		GameObject.Find("ReplayButton").GetComponent<Image>().color = GetReplayButtonColor();
	}
	
	void Update () {
		
	}

	/// <summary>
	/// イベント「UnityAds広告表示」ボタンが押された時
	/// </summary>
	public void PushConfirmButton() {
		// Finds the banner by the name that dispConfirmButton gave it.
		deleteConfirmButton();

		// SE＋演出
		SingletonMonoBehavior<AudioManager>.Instance.PlaySE("jewel", 0.4f);
		// The old total is read before AddPlayerJewel, so the counter animates from the old value
		// to the new one, for example from 1200 to 1700.
		int beforeJewel = pd.GetPlayerJewel();
		int afterJewel = beforeJewel + UnityAdsJewelBase;
		GameObject.Find("InfoJewelData").GetComponent<CountUp>().CountUpStart(beforeJewel, afterJewel);
		pd.AddPlayerJewel(UnityAdsJewelBase);
		pd.UpdateFooterInfoJewel();
		pd.SaveNowTime();
	}
	
	/// <summary>
	/// SummonButton：召喚ボタンが押された時
	/// </summary>
	public void SummonButton(int summonID) {

        // Unity-Ads動画広告ボタン
        if (summonID == 0) {
			// The confirm banner appears only when ShowUnityAds reports true.
			bool adsFlag = GameObject.Find("UnityAdsObject").GetComponent<UnityAdsScript>().ShowUnityAds();

			if (adsFlag) {
				// 広告視聴確認ボタン表示（ジュエル付与ボタン）
				dispConfirmButton();
			}
		// カード召喚
		} else {
			// カードスロットが空いている時かつジュエル消費に成功した時
			if (pd.IsOwnCardSpace(SummonCardNum) && pd.ReducePlayerJewel(SummonCost[summonID]) != -1) {

				pd.UpdateFooterInfoJewel();
				
				// カード召喚シーンに遷移（その場でカード数値を確定させておく）
				GameObject.Find("CardData").GetComponent<CardData>().SetCommonType(summonID);
				
				// SE
				SingletonMonoBehavior<AudioManager>.Instance.PlaySE("tap", 0.4f);

				// BGM
				SingletonMonoBehavior<AudioManager>.Instance.StopBGM();

				// シーンの移動（カード召喚）
				SceneManager.LoadScene("summon");
			}
		}
	}
	
	/// <summary>
	/// 広告視聴確認ボタン表示（ジュエル付与ボタン）
	/// </summary>
	private void dispConfirmButton() {
		GameObject canvas = GameObject.Find("Canvas");
		
		// Named so that deleteConfirmButton can find it.
		GameObject ConfirmBanner = (GameObject)Instantiate(ConfirmBannerPrefab);
		ConfirmBanner.name = "ConfirmBanner";
		// Position, scale and rotation are reset after parenting, so the banner sits centered at
		// the prefab's size.
		ConfirmBanner.transform.SetParent(canvas.transform, true);
		ConfirmBanner.transform.localPosition = new Vector3(0, 0, 0);
		ConfirmBanner.transform.localScale = new Vector3(1, 1, 1);
		ConfirmBanner.transform.localRotation = Quaternion.Euler(0, 0, 0);
		
		Text text = ConfirmBanner.transform.FindChild("ConfirmInfo").gameObject.GetComponent<Text>();
		text.text = pd.IsLanguageEnglish() ? "You got the " + UnityAdsJewelBase + " Jewel!" : "ジュエル" + UnityAdsJewelBase + "を獲得しました！"; 
		text = ConfirmBanner.transform.FindChild("ConfirmButton/ConfirmText").gameObject.GetComponent<Text>();
		text.text = pd.IsLanguageEnglish() ? "Get" : "獲得";
	}
	
	/// <summary>
	/// 広告視聴確認ボタン削除（ジュエル付与ボタン）
	/// </summary>
	private void deleteConfirmButton() {
		Destroy(GameObject.Find("ConfirmBanner"));
	}
	
	/// <summary>
	/// 召喚ボタン表示
	/// </summary>
	private void setSummonButton() {
		// Canvas
		GameObject Canvas = GameObject.Find("Canvas");
		
		// 召喚バナー初期化
		for (int i = 0; i < SummonBannerNum; i++) {
			// バナー生成
			GameObject obj; SummonButton component; Vector3 pos; Image image; Text text;

			// 召喚ボタン作成
			obj = (GameObject)Instantiate(BannerSummonPrefab);
			// SummonButton here is the component type, not the method of the same name.
			component = obj.GetComponent<SummonButton>();

			// 名前
			obj.name = "BannerSummon" + i;

			// 親設定
			obj.transform.SetParent(Canvas.transform, true);

			// 位置
			obj.transform.localPosition = new Vector3(0, -ButtonSetP_GapY * (i - 1) - 8f, 0);
			obj.transform.localScale = new Vector3(1, 1, 1);
			obj.transform.localRotation = Quaternion.Euler(0, 0, 0);
			
			// 画像
			image = obj.transform.FindChild("BannerImage").gameObject.GetComponent<Image>();
			// The default branch shares case 2's sprite.
			switch (i) {
			case 0:
				image.overrideSprite = BannerAdsSprite;
				break;
			case 1:
				image.overrideSprite = Banner1Sprite;
				break;
			default:
			case 2:
				image.overrideSprite = Banner2Sprite;
				break;
			}
			
			// IDセット
			component.SetSummonID(i);
			
			// 説明テキスト変更
			text = obj.transform.FindChild("BannerInfo").gameObject.GetComponent<Text>();
			text.text = pd.IsLanguageEnglish() ? SummonInfo_EN[i] : SummonInfo[i];
			
			// 召喚ボタンのテキスト変更
			text = obj.transform.FindChild("SummonButton/SummonCost").gameObject.GetComponent<Text>();
			switch (i) {
			case 0:
				// 広告ボタンの場合ジュエル画像を非表示
				obj.transform.FindChild("SummonButton/ButtonJewel").gameObject.GetComponent<Image>().enabled = false;
				break;
			default:
				text.text = String.Empty + SummonCost[i];
				break;
			}
		}
	}

	private Color GetReplayButtonColor() {
		Color color = Color.gray;
		// A count of 0 gives gray, 1 gives white and 2 gives cyan. Any other count keeps gray.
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
