/*
 * Reveals a played card in battle. CardDispStart collapses the card to zero width, has
 * BattleManager load its image, and starts a timeline that Update runs from one timer. The card
 * widens to screen scale, then its name appears, then both command texts appear with the chosen
 * one opaque. Last, GameManager is told once through cardDispEnd. CardDispEnd hides the image and
 * texts and calls initData, which stops the timeline until the next start.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardDisp : MonoBehaviour
{
	private const float ScreenX = 800.0f;						// 画面の横幅
	private const float TurnTime = 0.16f;						// カード大きくする時間
	private const float DispNameTime = 0.26f;					// カード名を表示する時間
	private const float DispAttackTime = 0.66f;					// コマンドを表示する時間
	private const float DispEndTime = 1.16f;					// コマンド表示を終了する時間
	
	private bool turnFlg;
	/// <summary>
	/// Each of these is true while its step is still pending and is cleared once the step fires, so
	/// each step runs once per reveal.
	/// </summary>
	private bool nameFlg;
	private bool attackFlg;
	private bool endFlg;
	private float scaleX;
	private float timer;
	
	private GameManager gm;										// ゲームマネージャー
	private int playerID;
	private BattleManager battle;

	private void initData ()
	{
		turnFlg = false;
		nameFlg = true;
		attackFlg = true;
		endFlg = true;
		timer = 0.0f;
	}

	void Start ()
	{
		gm = GameObject.Find("GameManager").GetComponent<GameManager>();
		battle = GameObject.Find("GameManager").GetComponent<BattleManager>();
		
		// Target width scale relative to an 800-wide layout; on a 1600-pixel-wide screen it is 2.
		scaleX = Screen.width / ScreenX;
		
		initData();
	}

	void Update ()
	{
		if (turnFlg) {
			
			RectTransform rt = GetComponent<RectTransform>();
			Vector3 scale = rt.localScale;
			
			timer += Time.deltaTime;
			
			if (timer > TurnTime) {
				
				scale.x = scaleX;
				rt.localScale = scale;
				
				if (timer > DispEndTime)
				{
					if (endFlg) {
						gm.cardDispEnd();
						endFlg = false;
					}
				}
				else if (timer > DispAttackTime) {
					if (attackFlg) {
						
						// Players 0 and 2 share UI slot 1 and player 1 uses slot 2. Object names
						// are built from the slot number, e.g. "Card1Attack1".
						int playerInt = (playerID == 0 || playerID == 2) ? 1 : 2;
						// The side's chosen command number: the matching line is drawn at alpha 1
						// and the other at 0.5.
						int num = battle.CommandSideNum(playerID);
						
						Text text;
						Color alpha;
						Color textAlpha;
						
						text = GameObject.Find("Card" + playerInt + "Attack1").GetComponent<Text>();
						text.enabled = true;
						
						alpha = text.color;
						if (num == 1) {
							alpha.a = 1.0f;
						} else {
							alpha.a = 0.5f;
						}
						text.color = alpha;
						
						text = GameObject.Find("Card" + playerInt + "AttackText1").GetComponent<Text>();
						battle.LoadCardCommand(text,1);
						
						textAlpha = text.color;
						if (num == 1) {
							textAlpha.a = 1.0f;
						} else {
							textAlpha.a = 0.5f;
						}
						text.color = textAlpha;
						
						text = GameObject.Find("Card" + playerInt + "Attack2").GetComponent<Text>();
						text.enabled = true;
						
						alpha = text.color;
						if (num == 2) {
							alpha.a = 1.0f;
						} else {
							alpha.a = 0.5f;
						}
						text.color = alpha;
						
						text = GameObject.Find("Card" + playerInt + "AttackText2").GetComponent<Text>();
						battle.LoadCardCommand(text,2);
						
						textAlpha = text.color;
						if (num == 2) {
							textAlpha.a = 1.0f;
						} else {
							textAlpha.a = 0.5f;
						}
						text.color = textAlpha;
						
						SingletonMonoBehavior<AudioManager>.Instance.PlaySE("cardTap",0.8f);
						attackFlg = false;
					}
				}
				else if (timer > DispNameTime) {
					if (nameFlg) {
						int playerInt = (playerID == 0 || playerID == 2) ? 1 : 2;
						
						Text name = GameObject.Find("Card" + playerInt + "Name").GetComponent<Text>();
						
						battle.LoadCardName(name);
						
						SingletonMonoBehavior<AudioManager>.Instance.PlaySE("cardTap",0.8f);
						nameFlg = false;
					}
				}
			}
			else {
				
				// Grows by scaleX*deltaTime/TurnTime per frame, so full width arrives after about
				// TurnTime seconds. With scaleX 2 at 60 fps that is about 0.21 per frame, clamped
				// on the last step.
				scale.x += scaleX / (TurnTime / Time.deltaTime);
				
				if (scale.x > scaleX) {
					scale.x = scaleX;
				}
				
				rt.localScale = scale;
			}
		}
	}
	
	public void CardDispStart(int plNum, int choiceNum)
	{
		RectTransform rt = GetComponent<RectTransform>();
		Vector3 scale = rt.localScale;
		
		// Zero width keeps the card invisible until Update widens it.
		scale.x = 0.0f;
		rt.localScale = scale;
		
		Image img = GetComponent<Image>();
		
		battle.DispCardImage(plNum,choiceNum,img);
		
		turnFlg = true;
		playerID = plNum;
	}
	
	public void CardDispEnd()
	{
		Image img = GetComponent<Image>();
		
		img.enabled = false;
		
		int playerInt = (playerID == 0 || playerID == 2) ? 1 : 2;
		Text name = GameObject.Find("Card" + playerInt + "Name").GetComponent<Text>();
		
		name.enabled = false;
		
		Text text;
		text = GameObject.Find("Card" + playerInt + "Attack1").GetComponent<Text>();
		text.enabled = false;
		text = GameObject.Find("Card" + playerInt + "AttackText1").GetComponent<Text>();
		text.enabled = false;
		text = GameObject.Find("Card" + playerInt + "Attack2").GetComponent<Text>();
		text.enabled = false;
		text = GameObject.Find("Card" + playerInt + "AttackText2").GetComponent<Text>();
		text.enabled = false;
		
		
		// Sets turnFlg false, which stops Update, and re-arms the name, command and end steps for
		// the next reveal.
		initData();
	}
}
