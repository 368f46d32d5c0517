/*
 * Each closed type SingletonMonoBehavior<T> caches its own T found by FindObjectOfType. While no T
 * exists in the scene, each read searches again and returns null.
 */
using UnityEngine;

public class SingletonMonoBehavior<T> : MonoBehaviour where T : MonoBehaviour {

	//==============================
	// 変数宣言
	//==============================
	private static T instance;

	//--------------------------------------------------------------------
	// 処理名: Instance
	// 処理概要: シーン内で動いているTを返す（見つけたものを保持、破棄後は探し直す）
	//--------------------------------------------------------------------
	public static T Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<T>();
			}
			return instance;
		}
	}
}
