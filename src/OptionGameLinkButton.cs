using UnityEngine;

public class OptionGameLinkButton : MonoBehaviour {

	//==============================
	// 変数宣言
	//==============================
	public int otherButtonLinkNumber;
	//==============================
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	//--------------------------------------------------------------------
	// 処理名: PushOtherGameButton
	// 処理概要: 他ゲームボタンが選択された時の処理
	// 引数: arg1	: なし
	// 返送値: result1 ： なし
	// 備考: (note)
	//--------------------------------------------------------------------
	public void PushOtherGameButton() {

		// Each button's number is set in the scene. PushAppButton opens a store page only for 0 to
		// 8 and ignores any other value.
		GameObject.Find ("OptionManager").GetComponent<OptionManager> ().PushAppButton(otherButtonLinkNumber);
	}
}
