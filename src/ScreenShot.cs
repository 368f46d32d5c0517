using UnityEngine;

public class ScreenShot : MonoBehaviour 
{

		public string SnapName = "ScreenShot";

		// Use this for initialization
		void Start () 
		{
	
		}
	
		// Update is called once per frame
		void Update () 
		{
			if (Input.GetKeyDown (KeyCode.F12)) {
					// Same file name every time, so each capture overwrites the previous one.
					Application.CaptureScreenshot (SnapName + ".png");
			}
		}

}
