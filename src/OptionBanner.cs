using UnityEngine;

public class OptionBanner : MonoBehaviour {

	//==============================
	// 変数宣言
	//==============================
	private int buttonID = -1;

	//==============================
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	//--------------------------------------------------------------------
	// 処理名: PushOptionBanner
	// 処理概要: オプションバナーが選択された時の処理
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	public void PushOptionBanner() {
		// buttonID stays -1 until SetButtonID runs. OptionManager.PushOptionBanner only switches
		// modes for 0 and 1, but it hides the select layout for any id.
		GameObject.Find ("OptionManager").GetComponent<OptionManager> ().PushOptionBanner(buttonID);
	}
	//--------------------------------------------------------------------
	public void SetButtonID(int buttonid) {
		// setSelectBanner sets this to the banner's loop index, so 0 opens the profile and 1 opens
		// the credits.
		buttonID = buttonid;
	}
}
