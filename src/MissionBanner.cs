using UnityEngine;
using UnityEngine.UI;

public class MissionBanner : MonoBehaviour {

	/// <summary>
	/// 先にTouchRecieverのTouchが起動するっぽい？
	/// Onswipeが先に走って、強制終了できない
	/// </summary>
	bool enableFlag;


	/// <summary>
	/// 起動させるボタンID
	/// </summary>
	int missionID = -1;


	/// <summary>
	/// 参照更新すると子オブジェクトでも参照できる関数などもすべて更新されちゃうので注意
	/// </summary>
	MissionManager mm;


	// Use this for initialization
	void Start () {
		mm = GameObject.Find ("MissionManager").GetComponent<MissionManager> ();
	}
	
	// Update is called once per frame
	void Update () {





	}

	public void PushMissionBanner(){



		// In game-select mode a tap always starts the mission; otherwise the banner must be
		// enabled and no swipe may be under way.
		if (mm.IsGameModeGameSelect ()) {
			mm.PushMissionBanner (missionID);
		} else if(enableFlag && GameObject.Find("Receiver").GetComponent<TouchManager>().IsButtonEnable()) {
			mm.PushMissionBanner (missionID);
		}

	}



	public void SetButtonID(int buttonid, bool enable){
		missionID = buttonid;
		enableFlag = enable;
	}




}
