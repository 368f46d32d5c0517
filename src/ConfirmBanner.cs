using UnityEngine;

/// <summary>
/// Forwards the confirm button press to SummonManager.
/// </summary>
public class ConfirmBanner : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void PushConfirmButton()
	{
		SummonManager sm = GameObject.Find("SummonManager").GetComponent<SummonManager>();
		sm.PushConfirmButton();
	}
}
