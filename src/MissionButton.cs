/*
 * Backs a list button that stands for either a mission, by missionID, or a network room, by its
 * HostData, and forwards presses to MissionManager. Presses are dropped while TouchManager or
 * MissionManager reports buttons disabled. When checking is on and the first card image is
 * assigned, Update hides both images whenever the button lies off screen past a 20% margin.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionButton : MonoBehaviour {

	private const float Margin = 0.2f;
	private const float NegativeMargin = -Margin;
	/// <summary>
	/// Viewport coordinates run from 0 to 1. With Margin 0.2, a point is off screen at x or y of
	/// -0.2 or below, or 1.2 or above.
	/// </summary>
	private const float PositiveMargin = 1 + Margin;
	public Camera setCamera;
	Image cardImg1;
	Image cardImg2;
	bool checkFlag;

	HostData host;
	MissionManager mm;
	/// <summary>
	/// Stays -1 until SetMissionID assigns it.
	/// </summary>
	int missionID = -1;

	// Use this for initialization
	void Start () {
		mm = GameObject.Find ("MissionManager").GetComponent<MissionManager>();
		setCamera = Camera.main;
	}
	
	// Update is called once per frame
	void Update () {
		if(cardImg1 != null && checkFlag){
			if(isOutOfScreen()){
				cardImg1.enabled = false;
				cardImg2.enabled = false;
			}else{
				cardImg1.enabled = true;
				cardImg2.enabled = true;
			}
		}
	}

	bool isOutOfScreen() {
		Vector3 screenPos = setCamera.WorldToViewportPoint(transform.position);
		screenPos.z = transform.position.z;
		if (screenPos.x <= NegativeMargin || screenPos.x >= PositiveMargin
			|| screenPos.y <= NegativeMargin || screenPos.y >= PositiveMargin) {
			return true;
		} else {
			return false;
		}
	}

	public void SetMissionID(int num, bool checkOutOfScreenFlag){
		missionID = num;
		checkFlag = checkOutOfScreenFlag;
	}

	public void SetRoomHostData(HostData hd){
		host = hd;
	}

	public void PushMissionButton(){
		TouchManager tm = GameObject.Find("Receiver").GetComponent<TouchManager>();
		if(!tm.IsButtonEnable() || !mm.IsMissionButtonEnable()) // ボタンが有効でない場合はボタンを受け付けない
			return;

		// ミッションボタンが押された
		SingletonMonoBehavior<AudioManager>.Instance.PlaySE("tap", 0.4f);
		mm.SetSelectMissionNumber(missionID);
		mm.SetGameModeDeckSelect(missionID);
	}

	public void PushRoomButton(){
		TouchManager tm = GameObject.Find("Receiver").GetComponent<TouchManager>();
		if(!tm.IsButtonEnable() || !mm.IsRoomButtonEnable()) // ボタンが有効でない場合はボタンを受け付けない
			return;

		// Roomボタンが押された
		SingletonMonoBehavior<AudioManager>.Instance.PlaySE("tap", 0.4f);
		mm.SelectRoomButton(host);
	}

	/// <summary>
	/// imgNum 0 fills the first slot and 1 the second; other values are ignored. Update toggles
	/// both images together.
	/// </summary>
	public void SetCardImage(Image img, int imgNum){
		if(imgNum == 0){
			cardImg1 = img;
		}else if(imgNum == 1){
			cardImg2 = img;
		}
	}
}
