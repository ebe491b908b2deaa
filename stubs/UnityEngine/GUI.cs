// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUIStyle, GUISkin): styles keep their values, nothing is drawn and no button is ever pressed.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Layout calls take their arguments and return at once, and GUI.skin creates one skin on first
	/// read and keeps it.
	/// </summary>
	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public TextAnchor alignment;
		public int fontSize;
	}

	public class GUISkin : ScriptableObject { }

	public static class GUI
	{
		static GUISkin skinValue;
		public static GUISkin skin { get { return skinValue ?? (skinValue = ScriptableObject.CreateInstance<GUISkin>()); } set { skinValue = value; } }
		public static Color color = Color.white;
		public static void Label(Rect position, string text) { }
		public static void Box(Rect position, string text) { }
	}

	public sealed class GUILayoutOption { }

	public static class GUILayout
	{
		/// <summary>
		/// Each option is empty and drops its argument, unlike Unity, whose options carry the size
		/// or flag they were made with.
		/// </summary>
		public static GUILayoutOption Width(float w) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float h) { return new GUILayoutOption(); }
		public static GUILayoutOption MinWidth(float w) { return new GUILayoutOption(); }
		public static GUILayoutOption MinHeight(float h) { return new GUILayoutOption(); }
		public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption(); }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void Box(string text, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static void FlexibleSpace() { }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
	}
}
