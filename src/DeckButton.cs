/*
 * Deck selector button. The tap sound plays in every scene. In the main scene DeckManager then
 * highlights this deck and lays out its cards on the Canvas. In battle_select MissionManager first
 * records the deck as selected, then highlights and lays it out. Other scenes get only the sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DeckButton : MonoBehaviour
{
	private int deckID = -1;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void SetDeckID(int num)
	{
		deckID = num;
	}
	
	public void ChangeDeckSet()
	{
		SingletonMonoBehavior<AudioManager>.Instance.PlaySE("tap",0.4f);
		GameObject can;
		if(SceneManager.GetActiveScene().name == "main") {
			can = GameObject.Find("Canvas");
			DeckManager dm = GameObject.Find("DeckManager").GetComponent<DeckManager>();
			dm.setDeckButtonSelectColor(deckID);
			dm.setDeckCard(can, deckID);
		}
		else if(SceneManager.GetActiveScene().name == "battle_select") {
			can = GameObject.Find("Canvas");
			MissionManager mm = GameObject.Find("MissionManager").GetComponent<MissionManager>();
			mm.SetSelectDeckNumber(deckID);
			mm.setDeckButtonSelectColor(deckID);
			mm.SetDeckCard(can, deckID);
		}
	}
}
