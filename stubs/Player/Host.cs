// Stand-in for the Unity player's part: loads the start scene, runs frames, and carries out a
// player's typed commands (click, drag, input, wait, screen, circle, quit) as the player's hand and eyes.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Player
{
	public class Host
	{
		public bool quit;

		/// <summary>Called after each frame that a command runs.</summary>
		public System.Action onFrame;

		/// <summary>Points the game's login server setting at the server stand-in and loads the start scene.</summary>
		public Host(string serverIp, int serverPort)
		{
			PlayerPrefs.SetString("LoginServerIp", serverIp);
			PlayerPrefs.SetInt("LoginServerPort", serverPort);
			View.startScene = Path.Combine(Application.dataPath, "Start.view");
			View.LoadScene(View.startScene);
			Settle();
		}

		/// <summary>Carries out one command line and returns what it prints.</summary>
		public string Do(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, 3);
			string path = words.Length > 1 ? words[1] : "";
			switch (words[0])
			{
				case "click":
					return Click(words.Length > 2 ? path + " " + words[2] : path);
				case "drag":
					return Drag(path, words.Length > 2 ? words[2] : "");
				case "input":
					GameObject field = GameObject.Find(path);
					if (field == null)
						return "no active object " + path + "\n";
					field.GetComponent<UIInput>().value = words.Length > 2 ? words[2] : "";
					Settle();
					return "";
				case "wait":
					Wait(float.Parse(path, CultureInfo.InvariantCulture));
					return "";
				case "screen":
					return Screen(path);
				case "circle":
					Circle();
					return "";
				case "quit":
				case "":
					quit = words[0] == "quit";
					return "";
				default:
					return "unknown command " + words[0] + "\n";
			}
		}

		/// <summary>
		/// Presses and releases the pointer on the object: the engine's Input sees the press over it,
		/// and the object gets NGUI's OnPress and OnClick, as UICamera sends them.
		/// </summary>
		string Click(string path)
		{
			GameObject target = GameObject.Find(path);
			if (target == null)
				return PressGUI(path) ? "" : "no active object " + path + "\n";
			// A press reaches an object through an enabled collider of its own, where it has colliders.
			Collider[] colliders = target.GetComponents<Collider>();
			Collider2D[] colliders2D = target.GetComponents<Collider2D>();
			if (colliders.Length + colliders2D.Length > 0 && !System.Array.Exists(colliders, c => c.enabled) && !System.Array.Exists(colliders2D, c => c.enabled))
				return "";
			PointAt(target);
			UICamera.isOverUI = UnderUIRoot(target.transform);
			UICamera.hoveredObject = target;
			Input.SetMouseButton(0, true);
			PlayerLoop.RunFrame();
			Press(target, true);
			Input.SetMouseButton(0, false);
			PlayerLoop.RunFrame();
			Press(target, false);
			target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			UICamera.isOverUI = false;
			UICamera.hoveredObject = null;
			Settle();
			return "";
		}

		/// <summary>
		/// Presses the pointer on one object, moves it over the other (found once the press is made,
		/// which may show it) for some frames while held and releases it there; the press and release
		/// go to the first object, as UICamera sends them.
		/// </summary>
		string Drag(string fromPath, string toPath)
		{
			GameObject from = GameObject.Find(fromPath);
			if (from == null)
				return "no active object " + fromPath + "\n";
			PointAt(from);
			Input.SetMouseButton(0, true);
			PlayerLoop.RunFrame();
			Press(from, true);
			GameObject to = GameObject.Find(toPath);
			if (to != null)
				PointAt(to);
			for (int i = 0; i < 5; i++)
				PlayerLoop.RunFrame();
			Input.SetMouseButton(0, false);
			PlayerLoop.RunFrame();
			Press(from, false);
			Settle();
			return to == null ? "no active object " + toPath + "\n" : "";
		}

		static void PointAt(GameObject target)
		{
			Camera camera = Camera.main;
			if (camera != null)
				Input.SetMousePosition(camera.WorldToScreenPoint(target.transform.position));
		}

		/// <summary>Presses a button or toggle that the object's OnGUI drew ("object/text"), as a tap on it.</summary>
		bool PressGUI(string path)
		{
			int slash = path.LastIndexOf('/');
			GameObject drawer = slash > 0 ? GameObject.Find(path.Substring(0, slash)) : null;
			if (drawer == null || !GUI.Press(drawer, path.Substring(slash + 1)))
				return false;
			Settle();
			return true;
		}

		/// <summary>
		/// One finger drawn once round a loop of about 600 px in the middle of the screen, as the
		/// touch screen reports it frame by frame (the pointer follows it), then lifted.
		/// </summary>
		void Circle()
		{
			const int steps = 24;
			Vector2 at = Vector2.zero;
			Input.SetMouseButton(0, true);
			for (int i = 0; i <= steps; i++)
			{
				double angle = 2 * System.Math.PI * i / steps;
				at = new Vector2(UnityEngine.Screen.width / 2 + 100 * (float)System.Math.Cos(angle), UnityEngine.Screen.height / 2 + 100 * (float)System.Math.Sin(angle));
				Input.SetMousePosition(at);
				Input.SetTouches(new Touch { position = at, phase = TouchPhase.Moved });
				Frame();
			}
			Input.SetTouches(new Touch { position = at, phase = TouchPhase.Ended });
			Input.SetMouseButton(0, false);
			Frame();
			Input.SetTouches();
			Settle();
		}

		static void Press(GameObject target, bool pressed)
		{
			if (UICamera.onPress != null)
				UICamera.onPress(target, pressed);
			target.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
		}

		static bool UnderUIRoot(Transform t)
		{
			for (; t != null; t = t.parent)
			{
				if (t.GetComponent<UIRoot>() != null)
					return true;
			}
			return false;
		}

		/// <summary>Runs the seconds of frames, then waits for a request sent in them to be answered.</summary>
		public void Wait(float seconds)
		{
			for (float t = 0; t < seconds; t += PlayerLoop.FrameSeconds)
				Frame();
			Settle();
		}

		/// <summary>
		/// Runs frames until what the game started has come to rest, as a person waits for the screen:
		/// no request waits for its reply, and nothing the engine holds is about to act (PlayerLoop.Busy:
		/// a one-shot Invoke due soon, a coroutine loading or just started; a UI camera switched off, as
		/// while the screen fades in), for some quiet frames.
		/// </summary>
		public void Settle()
		{
			int quiet = 0;
			// Frames, not the game's clock, bound the settling: a paused game (timeScale 0) stays busy.
			float start = Time.unscaledTime;
			var clock = System.Diagnostics.Stopwatch.StartNew();
			while (quiet < 15 && clock.Elapsed.TotalSeconds < 60)
			{
				Frame();
				bool busy = Sending() || (Time.unscaledTime - start < 10f && (PlayerLoop.Busy(3f) || System.Array.Exists(Object.FindObjectsOfType<UICamera>(), c => !c.enabled)));
				quiet = busy ? 0 : quiet + 1;
			}
		}

		static readonly System.Reflection.FieldInfo client = typeof(ValteTra).GetField("client", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);

		/// <summary>A request of the game's waits for its reply, or its reply for ValteTra to take it.</summary>
		static bool Sending()
		{
			AsyncClient c = (AsyncClient)client.GetValue(null);
			return c != null && (c.IsSending || c.response.Length > 0);
		}

		/// <summary>
		/// One frame. While a request waits for its reply the frame takes its real time, so the game
		/// sees the server answer within as many frames as on a device; otherwise frames run fast.
		/// </summary>
		void Frame()
		{
			PlayerLoop.RunFrame();
			onFrame?.Invoke();
			Thread.Sleep(Sending() ? (int)(PlayerLoop.FrameSeconds * 1000) : 1);
			if (Application.isQuitRequested)
				quit = true;
		}

		/// <summary>The active objects under the path (or the whole scene), one a line, with what they show.</summary>
		public string Screen(string path)
		{
			var text = new StringBuilder();
			if (path.Length > 0)
			{
				GameObject go = GameObject.Find(path);
				if (go == null)
					return "no active object " + path + "\n";
				Print(go.transform, 0, text);
				return text.ToString();
			}
			foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			{
				if (t.parent == null)
					Print(t, 0, text);
			}
			return text.ToString();
		}

		static void Print(Transform t, int depth, StringBuilder text)
		{
			GameObject go = t.gameObject;
			if (!go.activeSelf || go.hideFlags == HideFlags.HideInHierarchy)
				return;
			text.Append(' ', depth * 2).Append(go.name);
			UILabel label = go.GetComponent<UILabel>();
			if (label != null)
				text.Append(" \"").Append(label.text).Append('"');
			UISprite sprite = go.GetComponent<UISprite>();
			if (sprite != null)
				text.Append(" [").Append(sprite.spriteName).Append(']');
			UIToggle toggle = go.GetComponent<UIToggle>();
			if (toggle != null)
				text.Append(toggle.value ? " (on)" : " (off)");
			UISlider slider = go.GetComponent<UISlider>();
			if (slider != null)
				text.Append(" =").Append(slider.value.ToString(CultureInfo.InvariantCulture));
			UIInput input = go.GetComponent<UIInput>();
			if (input != null)
				text.Append(" input \"").Append(input.value).Append('"');
			AudioSource source = go.GetComponent<AudioSource>();
			if (source != null && source.isPlaying && source.volume * AudioListener.volume > 0)
				text.Append(" ♪").Append(source.clip.name);
			text.Append('\n');
			List<string> controls;
			if (GUI.drawn.TryGetValue(go, out controls))
			{
				foreach (string control in controls)
					text.Append(' ', depth * 2 + 2).Append("GUI ").Append(control).Append('\n');
			}
			foreach (Transform child in t)
				Print(child, depth + 1, text);
		}
	}
}
