/*
 * Rescales its RectTransform once at start from an 800×480 layout to the real screen, multiplying
 * position and scale by the width and height ratios. On a 1600×960 screen, x = 100 becomes 200.
 */
using UnityEngine;

public class GUIImageResize : MonoBehaviour
{
	private RectTransform image;

	public float screenW = 800;
	public float screenH = 480;

	public float sizeW = 132;
	public float sizeH = 176;

	void Start ()
	{
		image = gameObject.GetComponent<RectTransform>();
		image.localPosition = new Vector3(image.localPosition.x / screenW * Screen.width, image.localPosition.y / screenH * Screen.height, 0);
		image.localScale = new Vector3(image.localScale.x / screenW * Screen.width, image.localScale.y / screenH * Screen.height, 1);
	}
	
	void Update ()
	{
	
	}
}
