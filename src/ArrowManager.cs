using UnityEngine;
using UnityEngine.UI;

public class ArrowManager : MonoBehaviour
{
    private const float BasePosY = 146f;    // 矢印の基準位置

    private const float ScreenX = 800.0f;           // 基準となるスクリーンの幅
    private const float ScreenY = 480.0f;           // 基準となるスクリーンの高さ
    private const float moveDist = 6000f;	// 動く距離

    private float basePosY = 0.0f;			// 基準位置（Y）

    public bool moveUpFlag = true;		// Y+方向に動かすかどうか
    
    /// <summary>
    /// BasePosY over ScreenY, scaled to the real screen height; at 1080 pixels the base is about
    /// 328.5.
    /// </summary>
    void Start ()
    {
        // スクリーンの高さから矢印の基準位置を計算
        basePosY = moveUpFlag ? BasePosY / ScreenY * Screen.height : -BasePosY / ScreenY * Screen.height;
    }
    
    void Update ()
    {
    	float move = Mathf.Sin (Time.time * 1.8f) * 10f;	// 基準位置を中心に10dotの振幅に
    	// Abs makes the arrow bounce between 0 and 10 off the base, about every 1.75 seconds.
    	move = Mathf.Abs (move);							// 絶対値

		RectTransform trans = GetComponent<RectTransform>();
		Vector3 p = trans.localPosition;
		// The flag also flips the bounce, so it always moves away from zero.
		p.y = moveUpFlag ? basePosY + move : basePosY - move;
		trans.localPosition = p;
    }
}
