using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Initializes Unity Ads and plays rewarded videos with the background music swapped out.
/// </summary>
public class UnityAdsScript : MonoBehaviour {

	string appId = "YOUR_UNITY_ADS_GAME_ID";


	// Use this for initialization
	void Awake () {
		initUnityAds();
	}
	
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}



	/// <summary>
	/// UnityAds初期化
	/// </summary>
	void initUnityAds(){
		if (Advertisement.isSupported) {
			Advertisement.allowPrecache = true;
			Advertisement.Initialize(appId, false);
		}
		else
		{
			Debug.Log("Platform not supported");
		}
	}


	/// <summary>
	/// UnityAdsを使った動画広告を表示する True:広告表示成功, false:広告表示失敗
	/// </summary>
	public bool ShowUnityAds(){
		//広告表示する前にBGMを止める
		AudioManager audioManager = SingletonMonoBehavior<AudioManager>.Instance;

		// When no ad is ready, false is returned and the music is left untouched.
		if (Advertisement.isReady(null)) {
			audioManager.PlaySE ("tap", 0.4f);
			audioManager.StopBGM();
			// 動画を見終わってからBGMを再開
			Advertisement.Show (null, new ShowOptions { resultCallback = result => {
				audioManager.PlayBGM("Acid_Jazz_1", true, 0.4f);
			}});
			return true;
		} 
		return false;

	}

}
