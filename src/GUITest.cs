/*
 * Test GUI for three character models found by name. It starts the first model's idle animation
 * once, and then on each GUI pass draws buttons that show exactly one model and play a chosen clip
 * on all three together.
 */
using UnityEngine;

public class GUITest : MonoBehaviour
{
	// id0のキャラクターの待機アニメを再生
	void Start ()
	{
		// Find returns null when no object has that name, so the check lets the scene start
		// without this model.
		GameObject obj = GameObject.Find("tortoise_a_PF");
		if(obj)
		{
			obj.GetComponent<Animation>().Play("idle");
		}
	}

	/// <summary>
	/// Unity can call OnGUI several times per frame, and each call repeats all six name lookups; a
	/// button returns true only on the pass that handles its click.
	/// </summary>
	void OnGUI()
	{
		// キャラクター表示非表示
		GUI.Box(new Rect(120, 10, 100, 120), "color");
		GameObject tortoise_0 = GameObject.Find ("tortoise_a_PF");
		GameObject tortoise_1 = GameObject.Find ("tortoise_b_PF");
		GameObject tortoise_2 = GameObject.Find ("tortoise_c_PF");
		// Showing one model sets its scale to one and the other two to zero, which hides them
		// while they stay active, so the animation buttons below still drive all three.
		if (GUI.Button (new Rect (130, 40, 80, 20), "01")) {
			tortoise_0.transform.localScale = new Vector3 (1f, 1f, 1f);
			tortoise_1.transform.localScale = new Vector3 (0f, 0f, 0f);
			tortoise_2.transform.localScale = new Vector3 (0f, 0f, 0f);
		}
		if (GUI.Button (new Rect (130, 70, 80, 20), "02")) {
			tortoise_0.transform.localScale = new Vector3 (0f, 0f, 0f);
			tortoise_1.transform.localScale = new Vector3 (1f, 1f, 1f);
			tortoise_2.transform.localScale = new Vector3 (0f, 0f, 0f);
	
		}
		if (GUI.Button (new Rect (130, 100, 80, 20), "03")) {
			tortoise_0.transform.localScale = new Vector3 (0f, 0f, 0f);
			tortoise_1.transform.localScale = new Vector3 (0f, 0f, 0f);
			tortoise_2.transform.localScale = new Vector3 (1f, 1f, 1f);
				
		}

		//アニメーション切り替え
		GUI.Box(new Rect(10, 10, 100, 290), "animation"); 
		// These find the same three objects as the lookups above; clip names are plain strings, so
		// each one has to match a clip on every model's Animation component.
		GameObject anim_0 = GameObject.Find("tortoise_a_PF");
		GameObject anim_1 = GameObject.Find("tortoise_b_PF");
		GameObject anim_2 = GameObject.Find("tortoise_c_PF");

		// Buttons sit 30 pixels apart from y 40 to y 250, so the last one ends at 270, inside the
		// 290-high box that starts at y 10.
		if (GUI.Button(new Rect(20, 40, 80, 20), "idle"))
		{
			anim_0.GetComponent<Animation>().Play("idle");
			anim_1.GetComponent<Animation>().Play("idle");
			anim_2.GetComponent<Animation>().Play("idle");
		}
		if (GUI.Button(new Rect(20, 70, 80, 20), "walk"))
		{
			anim_0.GetComponent<Animation>().Play("walk");
			anim_1.GetComponent<Animation>().Play("walk");
			anim_2.GetComponent<Animation>().Play("walk");
		}
		if (GUI.Button(new Rect(20, 100, 80, 20), "attack"))
		{
			anim_0.GetComponent<Animation>().Play("attack");
			anim_1.GetComponent<Animation>().Play("attack");
			anim_2.GetComponent<Animation>().Play("attack");
		}
		if (GUI.Button(new Rect(20, 130, 80, 20), "guard_start"))
		{
			anim_0.GetComponent<Animation>().Play("guard_start");
			anim_1.GetComponent<Animation>().Play("guard_start");
			anim_2.GetComponent<Animation>().Play("guard_start");
		}
		if (GUI.Button(new Rect(20, 160, 80, 20), "guard"))
		{
			anim_0.GetComponent<Animation>().Play("guard");
			anim_1.GetComponent<Animation>().Play("guard");
			anim_2.GetComponent<Animation>().Play("guard");
		}
		if (GUI.Button(new Rect(20, 190, 80, 20), "guard_end"))
		{
			anim_0.GetComponent<Animation>().Play("guard_end");
			anim_1.GetComponent<Animation>().Play("guard_end");
			anim_2.GetComponent<Animation>().Play("guard_end");
		}
		if (GUI.Button(new Rect(20, 220, 80, 20), "wound"))
		{
			anim_0.GetComponent<Animation>().Play("wound");
			anim_1.GetComponent<Animation>().Play("wound");
			anim_2.GetComponent<Animation>().Play("wound");
		}
		if (GUI.Button(new Rect(20, 250, 80, 20), "deth"))
		{
			anim_0.GetComponent<Animation>().Play("deth");
			anim_1.GetComponent<Animation>().Play("deth");
			anim_2.GetComponent<Animation>().Play("deth");
		}
	}
}
