// Stand-in for Unity's UI (UnityEngine.UI) and scene manager (UnityEngine.SceneManagement).
using System;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public Sprite overrideSprite;
	}

	// インスペクターで設定する OnClick：対象オブジェクトのコンポーネントの public メソッドを呼ぶ
	public class Button : Behaviour
	{
		public GameObject target;			// プレハブ内／シーン内の対象（複製時に付け替え）
		public string targetName;			// 押した時に名前で探す対象
		public string component;
		public string method;
		public bool hasArgument;
		public int argument;

		public void SetTarget(GameObject obj, string targetComponent, string targetMethod) { target = obj; component = targetComponent; method = targetMethod; }
		public void SetTarget(string objName, string targetComponent, string targetMethod, int arg)
		{
			targetName = objName; component = targetComponent; method = targetMethod; hasArgument = true; argument = arg;
		}
		/// <summary>
		/// Unity's Button has no Click; this stub sends method to components of the matching type
		/// until one takes it, and throws when the target or component is missing.
		/// </summary>
		public void Click()
		{
			GameObject obj = target ? target : (targetName != null ? GameObject.Find(targetName) : null);
			if (obj == null) throw new InvalidOperationException("Button " + name + ": target not found");
			foreach (Component c in obj.components)
				if (c.GetType().Name == component && Engine.Send(c, method, argument)) return;
			throw new InvalidOperationException("Button " + name + ": no " + component + " on " + obj.name);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = Engine.sceneName }; }
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
	}
}
