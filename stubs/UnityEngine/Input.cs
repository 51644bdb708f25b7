// Stand-in for the Unity engine's Input (mouse, keys, touches), KeyCode, Touch and TouchPhase: the state is what the host sets.
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		I = 105,
		Home = 278,
		Menu = 319
	}

	public enum TouchPhase
	{
		Moved,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>
	/// The pointer, keys and touches as the host sets them. A press, release or key set between
	/// frames is seen by GetMouseButtonDown/Up and GetKeyDown during the next frame only.
	/// </summary>
	public static class Input
	{
		static Vector3 pointer;
		static readonly bool[] held = new bool[3];
		static readonly int[] downFrame = { -1, -1, -1 };
		static readonly int[] upFrame = { -1, -1, -1 };
		static KeyCode key;
		static int keyFrame = -1;
		static Touch[] currentTouches = new Touch[0];

		public static bool multiTouchEnabled { get; set; } = true;

		public static Vector3 mousePosition
		{
			get { return pointer; }
		}

		public static Touch[] touches
		{
			get { return (Touch[])currentTouches.Clone(); }
		}

		public static bool GetMouseButton(int button)
		{
			return button >= 0 && button < held.Length && held[button];
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button >= 0 && button < held.Length && downFrame[button] == Time.frameCount;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button >= 0 && button < held.Length && upFrame[button] == Time.frameCount;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keyFrame == Time.frameCount && Input.key == key;
		}

		// The host's side.

		/// <summary>Moves the pointer to a screen position in pixels.</summary>
		public static void SetMousePosition(Vector3 position)
		{
			pointer = position;
		}

		/// <summary>The touches on the screen, as the touch screen reports them, until the host sets others.</summary>
		public static void SetTouches(params Touch[] touches)
		{
			currentTouches = touches;
		}

		/// <summary>Presses or releases a mouse button (0 left, 1 right, 2 middle).</summary>
		public static void SetMouseButton(int button, bool pressed)
		{
			if (held[button] == pressed)
				return;
			held[button] = pressed;
			if (pressed)
				downFrame[button] = Time.frameCount + 1;
			else
				upFrame[button] = Time.frameCount + 1;
		}
	}
}
