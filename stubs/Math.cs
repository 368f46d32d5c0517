// Stand-in for Unity's value types and static helpers (vectors, rotations, colours, Mathf, Time, Input, Screen, Random).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		/// <summary>
		/// Compares components exactly in this stub; Unity's Vector3 == treats vectors closer than
		/// about 1e-5 as equal.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 v && v == this; }
		public override int GetHashCode() { return (x, y, z).GetHashCode(); }
		public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")"; }
	}

	public struct Vector4
	{
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ", " + w + ")"; }
	}

	// 回転はオイラー角で保持する
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion identity { get { return new Quaternion(); } }
		public static Quaternion Euler(float x, float y, float z) { return new Quaternion { eulerAngles = new Vector3(x, y, z) }; }
	}

	public struct Matrix4x4
	{
		public Vector3 position, scale;
		public Quaternion rotation;
		/// <summary>
		/// Only stores the three parts in this stub; Unity's TRS builds the full 4x4 transformation
		/// matrix.
		/// </summary>
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) { return new Matrix4x4 { position = pos, rotation = q, scale = s }; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static Color green { get { return new Color(0, 1, 0); } }
		public static Color cyan { get { return new Color(0, 1, 1); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
		public static Color red { get { return new Color(1, 0, 0); } }
		public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator !=(Color x, Color y) { return !(x == y); }
		public override bool Equals(object o) { return o is Color c && c == this; }
		public override int GetHashCode() { return (r, g, b, a).GetHashCode(); }
		/// <summary>
		/// Returns the name for the seven listed colours in this stub, unlike Unity, which always
		/// prints the RGBA form.
		/// </summary>
		public override string ToString()
		{
			foreach (KeyValuePair<string, Color> named in new Dictionary<string, Color> { { "white", white }, { "black", black }, { "gray", gray }, { "green", green }, { "cyan", cyan }, { "yellow", yellow }, { "red", red } })
				if (named.Value == this) return named.Key;
			return "RGBA(" + r.ToString("F2") + ", " + g.ToString("F2") + ", " + b.ToString("F2") + ", " + a.ToString("F2") + ")";
		}
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int i) { return Math.Abs(i); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
		public static int Min(int a, int b) { return Math.Min(a, b); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		/// <summary>
		/// Math.Clamp throws when min is greater than max, while Unity's Clamp never throws.
		/// </summary>
		public static int Clamp(int v, int min, int max) { return Math.Clamp(v, min, max); }
		public static float Clamp(float v, float min, float max) { return Math.Clamp(v, min, max); }
		public static float Clamp01(float f) { return Math.Clamp(f, 0f, 1f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at one sixtieth of a second in this stub; Unity measures each frame's real
		/// duration.
		/// </summary>
		public static float deltaTime = 1f / 60f;
		public static float time;
		public static int frameCount;
	}

	public enum KeyCode { None, F12 = 293 }

	// 入力：ホストが次のフレームの状態を置く
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseHeld;
		static bool mouseDown;
		static KeyCode keyDown;
		public static void PressMouse() { mouseDown = true; mouseHeld = true; }
		public static void PressKey(KeyCode key) { keyDown = key; }
		internal static void EndFrame() { mouseDown = false; keyDown = KeyCode.None; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetKeyDown(KeyCode key) { return keyDown == key && key != KeyCode.None; }
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
	}

	// 種を決めれば同じ並びになる乱数
	public static class Random
	{
		static System.Random rng = new System.Random();
		static int seedValue;
		public static int seed { get { return seedValue; } set { seedValue = value; rng = new System.Random(value); } }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	public static class Debug
	{
		/// <summary>
		/// Writes to standard error with a "log: " prefix in this stub, instead of to Unity's
		/// console.
		/// </summary>
		public static void Log(object message) { Console.Error.WriteLine("log: " + message); }
	}
}
