using UnityEngine;

/// <summary>
/// On SummonCardPrefab: when the appear time is over, it tells SummonDemoManager and removes the
/// card, so the reveal moves on to showing the card.
/// </summary>
public class SummonCard : MonoBehaviour {

	//==============================
	// 変数宣言
	//==============================
	public float AppearTime = 1.0f;		// 出現演出の時間
	private float timer = 0.0f;

	//--------------------------------------------------------------------
	// 処理名: Update
	// 処理概要: 出現時間が過ぎたら CardAppearEnd を呼び、カードを削除
	//--------------------------------------------------------------------
	void Update () {
		timer += Time.deltaTime;
		if (timer > AppearTime) {
			FindObjectOfType<SummonDemoManager> ().CardAppearEnd ();
			Destroy (gameObject);
		}
	}
}
