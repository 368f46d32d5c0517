/*
 * Turns EasyTouch vertical swipes into scrolling of a list in the active scene, with inertia after
 * the finger lifts. A swipe is accepted at its start only if the scene's manager allows it, which
 * sets swipeFlag. Each swipe step then forwards a doubled Y delta and records it. Once the swipe
 * ends, Update keeps feeding that recorded delta, clamped and decaying, to the same list. While
 * swipeFlag is set, IsButtonEnable reports false so callers can ignore taps made mid-swipe.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TouchManager : MonoBehaviour {

	/// <summary>
	/// 指が離れた後惰性で移動する速度
	/// </summary>
	const float swipeBreak = 6f;

	/// <summary>
	/// EasyTouchプラグインのSwipe速度を調整するレート
	/// </summary>
	const float SwipeSpeedRate = 2f;


	/// <summary>
	/// 移動距離記録Y
	/// </summary>
	float lastDeltaPositionY;

	/// <summary>
	/// スワイプ中なら true
	/// </summary>
	bool swipeFlag;

	/// <summary>
	/// スワイプmoveの最大値
	/// </summary>
	float swipeMoveMax;


	// Use this for initialization
	void Start () {
		InitTouchData();

		// Caps the inertia step at half the screen height, e.g. 960 on a 1920-pixel-high screen.
		swipeMoveMax = Screen.height / 2f;
	}
	
	// Update is called once per frame
	void Update () {


		/**** スワイプ中でなければ慣性をかける ****/
		if (!swipeFlag && lastDeltaPositionY != 0f) {

			if (lastDeltaPositionY > swipeMoveMax) {
				lastDeltaPositionY = swipeMoveMax;
			} else if (lastDeltaPositionY < -1f * swipeMoveMax) {
				lastDeltaPositionY = -1f * swipeMoveMax;
			}


			// Lerp moves the value toward zero by a fraction deltaTime*6 per frame, e.g. at 60 fps
			// about 0.1, so 100 becomes 90; once that fraction reaches 1 the value drops straight
			// to 0.
			lastDeltaPositionY = Mathf.Lerp(lastDeltaPositionY, 0f, Time.deltaTime * swipeBreak);
			moveDataList(lastDeltaPositionY);
		}

	}


	//EasyTouchClass--------------------------

	/// <summary>
	/// イベント登録
	/// </summary>
	void OnEnable(){
		// OnDisable removes these handlers, so enabling again subscribes once more without
		// doubling them.
		EasyTouch.On_SwipeStart += On_SwipeStart;
		EasyTouch.On_Swipe += On_Swipe;
		EasyTouch.On_SwipeEnd += On_SwipeEnd;
	}
	void OnDisable(){
		UnsubscribeEvent();
	}
	void OnDestroy(){
		UnsubscribeEvent();
	}

	/// <summary>
	/// イベント登録解除
	/// </summary>
	void UnsubscribeEvent(){
		EasyTouch.On_SwipeStart -= On_SwipeStart;
		EasyTouch.On_Swipe -= On_Swipe;
		EasyTouch.On_SwipeEnd -= On_SwipeEnd;
	}




	void On_SwipeStart(Gesture gesture){
		if (isSwipeEnable ()) {
			swipeFlag = true;
		}
	}

	void On_Swipe(Gesture gesture){
	


		// The delta is doubled, e.g. 5 pixels scrolls 10.
		float deltaY = gesture.deltaPosition.y;
		deltaY *= SwipeSpeedRate;



		// Stays false for the whole gesture when the scene refused the swipe start, so the swipe
		// moves nothing.
		if (swipeFlag) {

			//慣性の処理も同時に行う
			if (gesture.deltaPosition.y == 0) {
				
				if (lastDeltaPositionY > swipeMoveMax) {
					lastDeltaPositionY = swipeMoveMax;
				} else if (lastDeltaPositionY < -1f * swipeMoveMax) {
					lastDeltaPositionY = -1f * swipeMoveMax;
				}

				lastDeltaPositionY = Mathf.Lerp(lastDeltaPositionY, 0f, Time.deltaTime * swipeBreak);
				moveDataList(lastDeltaPositionY);

			} else {
				moveDataList(deltaY);
				// Storing the doubled value lets inertia continue at the last swipe speed.
				lastDeltaPositionY = deltaY;
			}
		}

	}
	
	void On_SwipeEnd(Gesture gesture){
		// Clearing the flag hands movement over to the decay in Update.
		swipeFlag = false;
	}


	/// <summary>
	/// スワイプした値に合わせて上下移動する
	/// </summary>
	void moveDataList(float moveY){


		if (SceneManager.GetActiveScene ().name == "battle_select") {
			//----ヘルパー依存な書き方？----
			MissionManager mm = GameObject.Find ("MissionManager").GetComponent<MissionManager> ();
			mm.MoveList (moveY);
		} else if (SceneManager.GetActiveScene ().name == "main") {
			//---------ヘルパー依存な書き方-------
			DeckManager dm = GameObject.Find ("DeckManager").GetComponent<DeckManager> ();
			dm.MoveCharList (moveY);
		}
	}

	/// <summary>
	/// 現在のシーンでスワイプ可能ならtrue
	/// </summary>
	bool isSwipeEnable(){
		if (SceneManager.GetActiveScene ().name == "battle_select") {
			//----ヘルパー依存な書き方？----
			MissionManager mm = GameObject.Find ("MissionManager").GetComponent<MissionManager> ();
			return mm.IsSwipeEnable ();
		} else if (SceneManager.GetActiveScene ().name == "main") {
			//---------ヘルパー依存な書き方-------
			DeckManager dm = GameObject.Find ("DeckManager").GetComponent<DeckManager> ();
			return dm.IsGameModeSwipeEnable ();
		}
		// In any other scene swipes are never accepted.
		return false;
	}



	/// <summary>
	/// ボタンを有効化できるか
	/// </summary>
	public bool IsButtonEnable(){
		//スワイプしていたら false
		if (swipeFlag) {
			return false;
		}
		return true;
	}




	/// <summary>
	/// タッチデータの初期化
	/// </summary>
	public void InitTouchData(){
		// Zeroing the delta stops any inertia that is still running.
		lastDeltaPositionY = 0f;
		swipeFlag = false;
	}


}
