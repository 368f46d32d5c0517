/*
 * Holds one deck slot's four indices, set through SetCardPos. A tap in the main scene passes all
 * four to DeckManager.SetChoiceCardData, then calls SetGameModeCharSet with the catalogue
 * position. Other scenes ignore the tap.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DeckCard : MonoBehaviour
{
	private int ownlistNum;
	private int deckNum;
	private int deckPos;
	private int cardPos;
	private DeckManager deck;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void MoveCharSet()
	{
		if(SceneManager.GetActiveScene().name == "main") {
			SingletonMonoBehavior<AudioManager>.Instance.PlaySE("cardTap",0.4f);
			deck = GameObject.Find("DeckManager").GetComponent<DeckManager>();
			deck.SetChoiceCardData(ownlistNum,deckNum,deckPos,cardPos);
			deck.SetGameModeCharSet(cardPos);
		}
	}
	
	public void SetCardPos(int ownlistnum, int decknum, int deckpos, int cardpos)
	{
		ownlistNum = ownlistnum;
		deckNum = decknum;
		deckPos = deckpos;
		cardPos = cardpos;
	}
}
