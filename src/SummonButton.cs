using UnityEngine;
using UnityEngine.UI;
using System;

public class SummonButton : MonoBehaviour {

	//==============================
	// 変数宣言
	//==============================
	DateTime startTime;
	DateTime elapsed;
	int summonID = -1;

	private PlayerData pd;

	//--------------------------------------------------------------------
	// 処理名: Start
	// 処理概要: 
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void Start () {
		startTime = DateTime.Now;

		pd = GameObject.Find("PlayerData").GetComponent<PlayerData>();
	}
	//--------------------------------------------------------------------
	// 処理名: Update
	// 処理概要: 
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	void Update () {

		// Only button 0 is the ad-backed summon. Its label is refreshed every frame so the
		// countdown keeps ticking.
		if (summonID == 0) {
			Text summonCostText = transform.FindChild ("SummonButton/SummonCost").gameObject.GetComponent<Text> ();
			if (pd.IsEnableAdsDisp ()) {
				summonCostText.text = pd.IsLanguageEnglish() ? "watch video" : "動画を見る";
			} else {
				// D2 pads each part to two digits. For example, 3 minutes 7 seconds shows as
				// "03:07".
				summonCostText.text = pd.IsLanguageEnglish() ? "" + pd.GetAdsWaitMinute ().ToString ("D2") + ":" + pd.GetAdsWaitSecond ().ToString ("D2") : "あと " + pd.GetAdsWaitMinute ().ToString ("D2") + ":" + pd.GetAdsWaitSecond ().ToString ("D2");
			}
		}

	}
	//--------------------------------------------------------------------
	// 処理名: SetSummonID
	// 処理概要: summonIDの設定
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	public void SetSummonID (int smnid) {
		summonID = smnid;
	}
	//--------------------------------------------------------------------
	// 処理名: PushSummonButton
	// 処理概要: 召喚ボタンが選択された時の処理
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	public void PushSummonButton() {

		// The ad-backed button does nothing while its wait time is running. Other ids pass
		// straight through to SummonManager.
		if (summonID == 0 && !pd.IsEnableAdsDisp ()) {
			return;
		}

		SummonManager sm = GameObject.Find ("SummonManager").GetComponent<SummonManager> ();
		sm.SummonButton (summonID);
	}
}
