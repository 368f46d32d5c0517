/*
 * Handles the shared menu bar, where buttonType 0 to 4 selects tutorial, battle, deck,
 * summon_select or option. Each press plays the tap sound and loads that scene. When the matching
 * screen is already open, tutorial and summon do nothing more, while battle, deck and option call
 * that scene's manager to show its mode-select sign.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuButton : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void PushMenuButton(int buttonType){
		// Any press made on battle_select first disconnects the network, even one that stays on
		// that scene.
		if (SceneManager.GetActiveScene ().name == "battle_select") {
			GameObject.Find ("NetworkManager").GetComponent<NetworkManager> ().DisconnectNetwork ();
		}
		switch (buttonType) {
		case 0:	// チュートリアルボタン
			SingletonMonoBehavior<AudioManager>.Instance.PlaySE("tap", 0.4f);
			if(SceneManager.GetActiveScene().name == "tutorial")break;
			// チュートリアル画面へ遷移
			SceneManager.LoadScene ("tutorial");
			break;

		case 1:	// バトルボタン
			SingletonMonoBehavior<AudioManager>.Instance.PlaySE("tap", 0.4f);
			if (SceneManager.GetActiveScene ().name == "battle_select") {
				// 現在バトル画面の場合はゲームモード選択の看板を出す
				MissionManager mm = GameObject.Find("MissionManager").GetComponent<MissionManager>();
				// The sign is set only when it is not already showing.
				if(!mm.IsGameModeGameSelect()){
					mm.SetGameModeGameSelect ();
				}
			} else {
				// バトル画面へ遷移
				SceneManager.LoadScene ("battle_select");
			}
			break;

		case 2:	// デッキボタン
			SingletonMonoBehavior<AudioManager>.Instance.PlaySE("tap", 0.4f);
			if (SceneManager.GetActiveScene ().name == "main") {
				// 現在デッキ編成画面の場合はゲームモード選択の看板を出す
				DeckManager dm = GameObject.Find ("DeckManager").GetComponent<DeckManager> ();
				dm.SetGameModeSelect ();
			} else {
				// デッキ編成画面へ遷移
				SceneManager.LoadScene ("main");
			}
			break;

		case 3:	// ガチャボタン
			SingletonMonoBehavior<AudioManager>.Instance.PlaySE("tap", 0.4f);
			if(SceneManager.GetActiveScene().name == "summon_select")break;
			// ガチャ画面へ遷移
			SceneManager.LoadScene ("summon_select");
			break;

		case 4:	// オプションボタン
			SingletonMonoBehavior<AudioManager>.Instance.PlaySE("tap", 0.4f);
			if (SceneManager.GetActiveScene ().name == "option") {
				// 現在オプション画面の場合はゲームモード選択の看板を出す
				OptionManager om = GameObject.Find ("OptionManager").GetComponent<OptionManager> ();
				om.SetGameModeSelect ();
			} else {
				// オプション画面へ遷移
				SceneManager.LoadScene ("option");
			}
			break;
			
		default:	// デフォルト
			break;
		}
	}
}
