// Stand-in for the EasyTouch plug-in: turns a mouse drag (Input) into swipe start / swipe / swipe end events.
using UnityEngine;

/// <summary>
/// Only two fields here; the plug-in's Gesture also has others, such as the finger index.
/// </summary>
public class Gesture
{
	public Vector2 deltaPosition;		// このフレームの移動量
	public Vector2 position;
}

public class EasyTouch : MonoBehaviour
{
	public delegate void SwipeHandler(Gesture gesture);
	public static event SwipeHandler On_SwipeStart;
	public static event SwipeHandler On_Swipe;
	public static event SwipeHandler On_SwipeEnd;

	bool pressed, swiping;
	Vector3 last;

	void Update()
	{
		if (Input.GetMouseButton(0)) {
			Vector3 pos = Input.mousePosition;
			if (!pressed) {
				pressed = true;
				last = pos;
				return;
			}
			Gesture g = new Gesture { deltaPosition = pos - last, position = pos };
			last = pos;
			if (!swiping && (g.deltaPosition.x != 0 || g.deltaPosition.y != 0)) {
				swiping = true;
				On_SwipeStart?.Invoke(g);
			}
			if (swiping) On_Swipe?.Invoke(g);
		} else if (pressed) {
			pressed = false;
			if (swiping) On_SwipeEnd?.Invoke(new Gesture { position = last });
			swiping = false;
		}
	}
}
