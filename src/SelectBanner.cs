/*
 * Forwards a tap on a selection banner to the DeckManager component on the active object named
 * "DeckManager", passing the id set through SetButtonID.
 */
using UnityEngine;

public class SelectBanner : MonoBehaviour {

	//==============================
	// 変数宣言
	//==============================
	private int buttonID = -1;

	//--------------------------------------------------------------------
	// 処理名: PushSelectBanner
	// 処理概要: 選択バナーが選択された時の処理
	//--------------------------------------------------------------------
	public void PushSelectBanner() {
		// Until SetButtonID runs, -1 is passed.
		GameObject.Find ("DeckManager").GetComponent<DeckManager> ().PushSelectBanner(buttonID);
	}
	//--------------------------------------------------------------------
	public void SetButtonID(int buttonid) {
		// 0: デッキ編集, 1: カード一覧
		buttonID = buttonid;
	}
}
