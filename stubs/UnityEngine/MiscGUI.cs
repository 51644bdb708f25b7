// Stand-in for the Unity engine's immediate-mode GUI (GUI, GUILayout, GUILayoutOption) and Gizmos: nothing is drawn; each frame's OnGUI pass records the labels, boxes, buttons and toggles it draws, by the object whose script draws them; a button or toggle that the host presses answers in the next pass.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUILayoutOption
	{
	}

	public static class GUI
	{
		public static Color color { get; set; } = Color.white;

		/// <summary>What the last OnGUI pass drew (a control's kind and text, a toggle's value), by the object whose script drew it.</summary>
		public static readonly Dictionary<GameObject, List<string>> drawn = new Dictionary<GameObject, List<string>>();

		static GameObject drawer;
		static (GameObject drawer, string text) pressed;

		public static void Label(Rect position, string text)
		{
			Draw("Label", text);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
		}

		// The engine's and the host's side.

		/// <summary>Starts a frame's OnGUI pass: what the last pass drew is forgotten.</summary>
		internal static void BeginPass()
		{
			drawn.Clear();
		}

		/// <summary>The script whose OnGUI runs next draws for its object.</summary>
		internal static void BeginDrawing(GameObject go)
		{
			drawer = go;
		}

		internal static void Draw(string kind, string text, string state = "")
		{
			if (!drawn.ContainsKey(drawer))
				drawn[drawer] = new List<string>();
			drawn[drawer].Add(kind + " \"" + text + "\"" + state);
		}

		/// <summary>Presses the button or toggle of that text which the object drew in the last pass; false when it drew none.</summary>
		public static bool Press(GameObject go, string text)
		{
			List<string> controls;
			if (!drawn.TryGetValue(go, out controls) || !controls.Exists(c => c.StartsWith("Button \"" + text + "\"") || c.StartsWith("Toggle \"" + text + "\"")))
				return false;
			pressed = (go, text);
			return true;
		}

		/// <summary>Whether the control being drawn is the one pressed; a press is taken once.</summary>
		internal static bool TakePress(string text)
		{
			if (pressed.drawer != drawer || pressed.text != text)
				return false;
			pressed = (null, null);
			return true;
		}
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }

		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void FlexibleSpace() { }

		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }

		public static void Label(string text, params GUILayoutOption[] options)
		{
			GUI.Draw("Label", text);
		}

		public static void Box(string text, params GUILayoutOption[] options)
		{
			GUI.Draw("Box", text);
		}

		/// <summary>True in the pass after the host pressed it.</summary>
		public static bool Button(string text, params GUILayoutOption[] options)
		{
			GUI.Draw("Button", text);
			return GUI.TakePress(text);
		}

		/// <summary>The value, switched in the pass after the host pressed it.</summary>
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
		{
			bool now = GUI.TakePress(text) ? !value : value;
			GUI.Draw("Toggle", text, now ? " (on)" : " (off)");
			return now;
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}
	}
}
