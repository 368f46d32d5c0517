// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUISkin): it draws nothing, but remembers the labels
// and buttons of the last OnGUI pass, and a button returns true in the pass after the host clicked its label.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle { }
	public class GUISkin : Object { public GUIStyle box = new GUIStyle(); }
	public class GUILayoutOption { }
	public delegate void WindowFunction(int id);

	public static class GUI
	{
		static GUISkin defaultSkin = new GUISkin();
		static GUISkin current;
		public static GUISkin skin { get { return current ?? defaultSkin; } set { current = value; } }
		public static Matrix4x4 matrix;
		static List<string> drawing = new List<string>();
		public static List<string> labels = new List<string>();
		public static List<string> buttons = new List<string>();
		static List<string> buttonsDrawing = new List<string>();
		static string clicked;

		internal static void BeginPass() { drawing = new List<string>(); buttonsDrawing = new List<string>(); current = null; }
		internal static void EndPass() { labels = drawing; buttons = buttonsDrawing; }
		// ホストがボタンを押す：次の描画で true を返す
		public static bool Click(string label)
		{
			if (!buttons.Contains(label)) return false;
			clicked = label;
			return true;
		}
		internal static void Label(string text) { drawing.Add(text); }
		internal static bool Button(string text)
		{
			drawing.Add("[" + text + "]");
			buttonsDrawing.Add(text);
			if (clicked != text) return false;
			clicked = null;
			return true;
		}
		public static void Box(Rect position, string text) { Label(text); }
		public static bool Button(Rect position, string text) { return Button(text); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Label(text);
			// Calls the window function at once and returns clientRect unchanged. Unity can return
			// a moved rect after a drag.
			func(id);
			return clientRect;
		}
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		/// <summary>
		/// Returns the position unchanged, so nothing scrolls. Unity returns the position as moved
		/// by the user.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Label(text); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Button(text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Button(text); }
	}
}
