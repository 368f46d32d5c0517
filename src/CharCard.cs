/*
 * Controls a card image in a list. Each frame it hides the image when the card lies well outside
 * the main camera's view. On tap in the main scene it passes its stored owned-list and catalogue
 * positions to DeckManager. SetCardImage must run before the first Update, because Update uses the
 * image it supplies.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CharCard : MonoBehaviour
{
	private const float Margin = 0.2f;				// オブジェクトのサイズのマージン
	private const float NegativeMargin = -Margin;		// マージン negative
	private const float PositiveMargin = 1 + Margin;		// マージン positive
	
	public Camera setCamera;						// カメラオブジェクト
	
	private Image cardImg;
	
	private bool deckFlag;

	private int cardPos = -1;						// 情報を確認するカードの番号
	private int ownListNum = -1;					// 情報を確認するカードの番号
	
	void Start ()
	{
		setCamera = Camera.main;
	}

	void Update ()
	{
		if (isOutOfScreen()) {
			cardImg.enabled = false;
		}
		else {
			cardImg.enabled = true;
		}
	}
	
	// カード描写の有無
	private bool isOutOfScreen ()
	{
		// Viewport coordinates run from 0 to 1 across the visible area. With the 0.2 margin a card
		// counts as off-screen only when x or y is at most -0.2 or at least 1.2, so cards just
		// past the edge stay drawn.
		Vector3 posInCamera = setCamera.WorldToViewportPoint(transform.position);
		posInCamera.z = transform.position.z;

		// 画面の外であれば true を返す
		if (posInCamera.x <= NegativeMargin ||
			posInCamera.x >= PositiveMargin ||
			posInCamera.y <= NegativeMargin ||
			posInCamera.y >= PositiveMargin) {
			return true;
		}
		return false;
	}
	
	// カード詳細情報を表示
	public void DispCardInformation ()
	{
		if(SceneManager.GetActiveScene().name == "main") {
			// Cards flagged as deck members ignore taps here.
			if(!deckFlag) {
				// タッチ出来ないときは押せない
				if(!GameObject.Find("Receiver").GetComponent<TouchManager>().IsButtonEnable()) {
					return;
				}
				
				DeckManager dm = GameObject.Find("DeckManager").GetComponent<DeckManager>();
				
				// In character-list mode the tap opens the detail view; otherwise it shows the
				// card info and refreshes the deck display.
				if(dm.IsGameModeCharList()) {
					SingletonMonoBehavior<AudioManager>.Instance.PlaySE("cardTap",0.4f);
					dm.SetGameModeCharDetail(ownListNum, cardPos);
				}
				else {
					SingletonMonoBehavior<AudioManager>.Instance.PlaySE("cardTap",0.4f);
					dm.dispCardInfo(ownListNum, cardPos);
					dm.ChangeDeckInfo();
				}
			}
		}
	}
	
	// カードに数値をセット
	public void SetCardPos (int ownlistnum, int cardpos)
	{
		ownListNum = ownlistnum;
		cardPos = cardpos;
	}
	
	// カード情報をセット
	public void SetCardImage (Image img, bool deckInFlag, bool darkFlag)
	{
		cardImg = img;
		
		// deckFlag is only ever set to true, so a later call with false keeps an earlier true.
		if(deckInFlag)
		{
			deckFlag = deckInFlag;
		}
		
		if(darkFlag) {
			cardImg.color = Color.gray;
		}
	}
}
