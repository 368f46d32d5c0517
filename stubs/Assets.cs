// Stand-in for Unity's assets and services: Resources, PlayerPrefs, Application, Camera, Animator, Animation,
// AudioSource, Graphics/Material/Shader, TouchScreenKeyboard. Art and sound are blank placeholders named by path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object { public string text = ""; }
	public class Texture : Object { }
	public class RenderTexture : Texture { }
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public static class Resources
	{
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(GameObject)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		static Object Load(string path, Type type)
		{
			// Prefabs come only from Engine.prefabs, and any type but TextAsset is a new blank
			// object for every path, cached by type and path. Unity returns null when no asset
			// exists at the path.
			if (type == typeof(GameObject)) return Engine.prefabs.TryGetValue(path, out Object prefab) ? prefab : null;
			string key = type.Name + ":" + path;
			if (loaded.TryGetValue(key, out Object asset)) return asset;
			if (type == typeof(TextAsset))
			{
				string dir = Path.Combine(folder, Path.GetDirectoryName(path));
				string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
				if (file == null) return null;
				asset = new TextAsset { text = File.ReadAllText(file) };
			}
			else asset = (Object)Activator.CreateInstance(type);
			asset.name = path;
			return loaded[key] = asset;
		}
	}

	// セーブ：GAME_DATA_DIR（無ければユーザーのデータフォルダ）のファイルに保存する
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CardBattle");
				Directory.CreateDirectory(dir);
				return Path.Combine(dir, "playerprefs.json");
			}
		}
		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				return values;
			}
		}
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Values)); }
	}

	public static class Application
	{
		public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllText(filename, Engine.screenText?.Invoke() ?? "");
			Console.WriteLine("screenshot: " + filename);
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				List<Camera> cams = Engine.AllObjects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).Where(c => c != null && c.enabled).ToList();
				// Falls back to the first enabled camera when none is tagged MainCamera, where
				// Unity returns null.
				return cams.FirstOrDefault(c => c.tag == "MainCamera") ?? cams.FirstOrDefault();
			}
		}
		// 画面中央を原点とするピクセル座標をそのまま写す
		public Vector3 WorldToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width + 0.5f, p.y / Screen.height + 0.5f, p.z); }
	}

	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 p) { return new Vector2(p.x + Screen.width / 2f, p.y + Screen.height / 2f); }
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public bool IsName(string name) { return name == state; }
	}

	// ステートは 1 秒で Idle に戻る（Death はそのまま）
	public class Animator : Behaviour
	{
		string state = "Idle";
		float enteredAt;
		public void SetBool(string name, bool value)
		{
			// A false value is ignored and the parameter name itself becomes the state. Unity only
			// sets the parameter and leaves state changes to its controller's transitions.
			if (!value || state == "Death") return;
			state = name;
			enteredAt = Time.time;
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			if (state != "Idle" && state != "Death" && Time.time - enteredAt >= 1f) state = "Idle";
			return new AnimatorStateInfo { state = "Base Layer." + state };
		}
	}

	public class Animation : Behaviour
	{
		public List<string> clips = new List<string>();
		public string playing;
		public bool Play(string clip)
		{
			if (!clips.Contains(clip)) return false;
			playing = clip;
			return true;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public void Play() { if (clip != null) Console.WriteLine("sound: " + clip.name); }
		/// <summary>
		/// Empty body: Play only prints, so Stop has nothing to halt. Unity's Stop ends playback.
		/// </summary>
		public void Stop() { }
		public void PlayOneShot(AudioClip sound, float volumeScale) { if (sound != null) Console.WriteLine("sound: " + sound.name); }
	}

	public class Shader : Object
	{
		public bool isSupported = true;
		/// <summary>
		/// Any name gives a new supported shader. Unity's Shader.Find returns null for a shader it
		/// cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	// 設定された値を記録する
	public class Material : Object
	{
		public Shader shader;
		public Dictionary<string, object> values = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; name = shader?.name; }
		public void SetFloat(string key, float value) { values[key] = value; }
		public void SetVector(string key, Vector4 value) { values[key] = value; }
		public void SetMatrix(string key, Matrix4x4 value) { values[key] = value; }
		public float GetFloat(string key) { return values.TryGetValue(key, out object v) ? (float)v : 0; }
	}

	public static class Graphics
	{
		public static Material lastMaterial;
		public static int blitCount;
		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
			lastMaterial = mat; blitCount++;
		}
	}

	public enum TouchScreenKeyboardType { Default }

	// ホストが type コマンドで入力を終える
	public class TouchScreenKeyboard
	{
		public static TouchScreenKeyboard current;
		public string text;
		public bool done;
		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type)
		{
			Console.WriteLine("keyboard: " + text);
			return current = new TouchScreenKeyboard { text = text };
		}
		public void Finish(string typed) { text = typed; done = true; }
	}
}
