/*
 * Animates one card button and handles its tap, with each effect switched on by a flag and stepped
 * once per frame in Update. SetMoveParam starts a horizontal slide. CardFadeOut fades the card out
 * and destroys it. CardMoveUp lifts the card, pauses, then folds it to zero width, reports to
 * GameManager and destroys it. The two timed effects share the timer field, and each call resets
 * it. CardTap forwards the button and player IDs only when the local side owns the card.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardButton : MonoBehaviour
{
	private int buttonID;
	private int playerID;
	private float targetPosX;
	private float moveSpeed;
	private float timer;
	private float scaleX;
	private bool setActionFlg;
	private bool fadeOutFlg;
	private bool moveUpFlg;
	private GameManager gm;
	
	private const float FadeoutTime = 0.64f;
	private const float MoveupTime = 0.24f;
	private const float TurnStartTime = 0.72f;
	private const float TurnTime = 0.16f;
	
	void Start ()
	{
		gm = GameObject.Find("GameManager").GetComponent<GameManager>();
	}
	
	void Update ()
	{
		if (setActionFlg) {
			RectTransform rt = GetComponent<RectTransform>();
			Vector3 pos = rt.localPosition;
			
			// The slide counts frames, not time: moveSpeed is added unscaled each frame. Its sign
			// must point toward targetPosX (negative for players 0 and 2, positive for player 1),
			// or the clamp below is never reached.
			pos.x += moveSpeed;
			
			switch(playerID) {
				case 0:
					if (pos.x <= targetPosX) {
						pos.x = targetPosX;
						setActionFlg = false;
					}
					rt.localPosition = pos;
					break;
				case 1:
					if (pos.x >= targetPosX) {
						pos.x = targetPosX;
						setActionFlg = false;
					}
					rt.localPosition = pos;
					break;
				case 2:
					if (pos.x <= targetPosX) {
						pos.x = targetPosX;
						setActionFlg = false;
					}
					rt.localPosition = pos;
					break;
				default:
					break;
			}
		}
		
		if (fadeOutFlg) {
			timer += Time.deltaTime;
			
			if (timer > FadeoutTime) {
				Destroy(gameObject);
			}
			else {
				Image img = GetComponent<Image>();
				Color col = img.color;
				
				// Alpha falls by deltaTime/FadeoutTime each frame, so a card starting at full
				// alpha reaches zero as timer passes 0.64 s. The clamp absorbs the overshoot on
				// the last frame.
				col.a -= Time.deltaTime / FadeoutTime;
				
				if (col.a < 0.0f) {
					col.a = 0.0f;
				}
				
				img.color = col;
			}
		}
		
		if (moveUpFlg) {
			RectTransform rt = GetComponent<RectTransform>();
			Vector3 pos = rt.localPosition;
			
			timer += Time.deltaTime;
			
			if (timer > MoveupTime) {
				
				// The card holds still from MoveupTime until TurnStartTime. After that its x scale
				// drops by scaleX*deltaTime/TurnTime per frame and reaches zero about TurnTime
				// seconds later.
				if (timer > TurnStartTime) {
					pos = rt.localScale;
					pos.x -= scaleX / (TurnTime / Time.deltaTime);
					
					if (pos.x < 0.0f) {
						gm.cardTapEnd();
						Destroy(gameObject);
					}
					else {
						rt.localScale = pos;
					}
				}
			}
			else {
				
				pos.y -= moveSpeed;
				rt.localPosition = pos;
			}
		}
	}
	
	public void SetMoveParam(float targetX, float speed)
	{
		targetPosX = targetX;
		moveSpeed = speed;
		setActionFlg = true;
	}
	
	public void SetButtonID(int num)
	{
		buttonID = num;
	}
	
	public void SetPlayerID(int num)
	{
		playerID = num;
	}
	
	public void CardTap()
	{
		PlayerData pd = GameObject.Find("PlayerData").GetComponent<PlayerData>();
		
		bool tapFlag = false;
		if(pd.GetOnlineBattleFlag()) {
			// Online, the server may tap only player 0's cards and a client only player 1's.
			// Offline, only player 0's cards respond.
			if(Network.isServer && playerID == 0) {
				tapFlag = true;
			}
			else if(Network.isClient && playerID == 1) {
				tapFlag = true;
			}
		}
		else {
			if(playerID == 0) {
				tapFlag = true;
			}
		}
		
		if(tapFlag) {
			gm.cardNumSet(buttonID, playerID);
		}
	}
	
	public void CardMoveUp()
	{
		moveUpFlg = true;
		timer = 0.0f;
		RectTransform rt = GetComponent<RectTransform>();
		
		switch(playerID) {
			case 0:
				// The per-frame step is one thirtieth of the gap to a y target at -20/96 of the
				// screen height for player 0 and +20/96 for the others. Example: y = -150 with
				// Screen.height 960 gives (-150 + 200) / 30 ≈ 1.67 units downward per frame.
				moveSpeed = (rt.localPosition.y - (-20.0f / 96.0f) * Screen.height) / 30;
				break;
			case 1:
				moveSpeed = (rt.localPosition.y - (20.0f / 96.0f) * Screen.height) / 30;
				break;
			case 2:
				moveSpeed = (rt.localPosition.y - (20.0f / 96.0f) * Screen.height) / 30;
				break;
			default:
				break;
		}
		
		scaleX = rt.localScale.x;
	}
	
	public void CardFadeOut()
	{
		fadeOutFlg = true;
		timer = 0.0f;
	}
}
