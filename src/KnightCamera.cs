using UnityEngine;

public class KnightCamera : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void KnightCameraSet(int plnum){
		// Only player numbers 3 and 2 move the camera; any other value keeps the current pose.
		if (plnum == 3) {
			transform.localPosition = new Vector3 (2.5f, 6.66f, 21.57f);
			transform.localRotation = Quaternion.Euler (18.3f, 0f, 0f);
		} else if (plnum == 2) {
			transform.localPosition = new Vector3 (-2.8f, 6.66f, 25.8f);
			transform.localRotation = Quaternion.Euler (18.3f, 42.5f, 0f);
		}
	}
}
