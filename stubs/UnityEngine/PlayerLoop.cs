// Engine stand-in: the player loop, with the device and renderer stand-ins. Scenes are built by code
// registered under a name; the loop calls the scripts' messages by name on active objects at a fixed
// frame time, turns typed commands into mouse and key events and prints the screen as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal const double FRAME_TIME = 1.0 / 30.0;
		internal static double s_dTime;
		internal static bool s_bQuit;
		internal static string s_strNextScene;

		internal static long s_lFrame;
		private static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		private static readonly List<GameObject> s_Objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> s_Scripts = new List<MonoBehaviour>();
		private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		private static readonly Dictionary<string, MethodInfo> s_Messages = new Dictionary<string, MethodInfo>();

		internal static List<GameObject> Objects { get { return s_Objects; } }

		internal static void Register(GameObject go) { s_Objects.Add(go); }
		internal static void Register(MonoBehaviour script) { s_Scripts.Add(script); }

		internal static void Remove(GameObject go)
		{
			s_Objects.Remove(go);
			s_Scripts.RemoveAll(s => s.gameObject == go);
		}

		public static void RegisterScene(string name, Action build)
		{
			s_Scenes[name] = build;
		}

		/// <summary>
		/// Loads the first scene, then runs frames for the commands read from input, one a line,
		/// until a script quits, the command quit comes or the input ends.
		/// </summary>
		public static void Run(string firstScene, TextReader input)
		{
			Console.OutputEncoding = new UTF8Encoding(false);
			PlayerPrefs.Load();
			LoadScene(firstScene);
			Frame();
			string line;
			while (!s_bQuit && (line = input.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				try
				{
					Command(line);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("command error: " + line + ": " + e.Message);
				}
				Console.Out.Flush();
			}
			Quit();
		}

		private static void Command(string line)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			string rest = line.Substring(words[0].Length).Trim();
			switch (words[0])
			{
				case "click":
					Vector3 p = Point(words, 1);
					MoveTo(p);
					Frame(MouseEvent(EventType.MouseDown));
					Frame(MouseEvent(EventType.MouseUp));
					break;
				case "move":
					MoveTo(Point(words, 1));
					break;
				case "swipe":
					Vector3 from = Point(words, 1);
					Vector3 way = words[2] == "up" ? new Vector3(0, 20, 0) : words[2] == "down" ? new Vector3(0, -20, 0)
						: words[2] == "left" ? new Vector3(-20, 0, 0) : words[2] == "right" ? new Vector3(20, 0, 0) : throw new ArgumentException("no direction " + words[2]);
					Drag(from, from + way);
					break;
				case "drag":
					Drag(Point(words, 1), Point(words, 2));
					break;
				case "type":
					foreach (char c in rest)
					{
						char l = char.ToLowerInvariant(c);
						KeyCode code = l >= 'a' && l <= 'z' ? KeyCode.A + (l - 'a') : l >= '0' && l <= '9' ? KeyCode.Alpha0 + (l - '0') : l == ' ' ? KeyCode.Space : KeyCode.None;
						Frame(new Event { type = EventType.KeyUp, keyCode = code, character = c });
					}
					break;
				case "key":
					Frame(new Event { type = EventType.KeyUp, keyCode = (KeyCode)Enum.Parse(typeof(KeyCode), rest) });
					break;
				case "wait":
					long frames = (long)Math.Round(double.Parse(rest, CultureInfo.InvariantCulture) / FRAME_TIME);
					for (long i = 0; i < frames && !s_bQuit; i++) Frame();
					break;
				case "fullscreen":
					Screen.fullScreen = rest == "on";
					Frame();
					break;
				case "pause":
					SendAll("OnApplicationPause", true);
					Frame();
					break;
				case "quit":
					s_bQuit = true;
					break;
				case "screen":
					PrintScreen();
					break;
				default:
					throw new ArgumentException("unknown command");
			}
		}

		/// <summary>
		/// An active object's screen point, or "X Y" in screen pixels: world units x 100 in the
		/// 1024x768 design, scaled to the screen height and centred as a camera fitted to 4:3.
		/// </summary>
		private static Vector3 Point(string[] words, int at)
		{
			float x, y;
			if (words.Length > at + 1 && float.TryParse(words[at], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
				&& float.TryParse(words[at + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
			{
				return new Vector3(x, y, 0);
			}
			GameObject go = GameObject.Find(words[at]);
			if (go == null) throw new ArgumentException("no active object named " + words[at]);
			Vector3 w = go.transform.position;
			return ScreenPoint(w.x * 100, w.y * 100);
		}

		private static Vector3 ScreenPoint(float layoutX, float layoutY)
		{
			float scale = Screen.height / 768f;
			return new Vector3(layoutX * scale + (Screen.width - 1024 * scale) / 2, layoutY * scale, 0);
		}

		private static void MoveTo(Vector3 p)
		{
			Input.mousePosition = p;
			Frame(MouseEvent(EventType.MouseMove));
		}

		/// <summary>
		/// Mouse-down at one point, a drag to the other and the mouse-up there.
		/// </summary>
		private static void Drag(Vector3 from, Vector3 to)
		{
			MoveTo(from);
			Frame(MouseEvent(EventType.MouseDown));
			Input.mousePosition = to;
			Frame(MouseEvent(EventType.MouseDrag));
			Frame(MouseEvent(EventType.MouseUp));
		}

		private static Event MouseEvent(EventType type)
		{
			Vector3 p = Input.mousePosition;
			return new Event { type = type, mousePosition = new Vector2(p.x, Screen.height - p.y) };
		}

		/// <summary>
		/// One frame: Awake and Start where due, FixedUpdate, Update, coroutines, OnGUI for each
		/// event and for repaint, then a scene swap or the quit that a script asked for.
		/// </summary>
		private static void Frame(params Event[] events)
		{
			if (s_bQuit) return;
			StartPending();
			Send("FixedUpdate");
			ResumeCoroutines(true);
			Send("Update");
			ResumeCoroutines(false);
			foreach (Event e in events.Append(MouseEvent(EventType.Repaint)))
			{
				Event.current = e;
				Send("OnGUI");
			}
			Event.current = null;
			s_lFrame++;
			s_dTime = s_lFrame * FRAME_TIME;
			if (s_strNextScene != null)
			{
				string scene = s_strNextScene;
				s_strNextScene = null;
				LoadScene(scene);
			}
		}

		private static void LoadScene(string name)
		{
			s_Objects.Clear();
			s_Scripts.Clear();
			s_Coroutines.Clear();
			s_Scenes[name]();
			foreach (GameObject go in s_Objects.ToArray())
			{
				foreach (Animation a in go.m_Components.OfType<Animation>()) a.CapturePose(go.transform);
			}
		}

		private static IEnumerable<MonoBehaviour> Scripts()
		{
			return s_Scripts.ToArray();
		}

		private static bool Runs(MonoBehaviour script)
		{
			return script.enabled && script.gameObject.active && !script.m_bDestroyed;
		}

		private static void StartPending()
		{
			while (true)
			{
				MonoBehaviour[] due = Scripts().Where(s => Runs(s) && !s.m_bStarted).ToArray();
				if (due.Length == 0) return;
				foreach (MonoBehaviour s in due.Where(s => !s.m_bAwoken))
				{
					s.m_bAwoken = true;
					Call(s, "Awake");
				}
				foreach (MonoBehaviour s in due)
				{
					s.m_bStarted = true;
					Call(s, "Start");
				}
			}
		}

		private static void Send(string message)
		{
			foreach (MonoBehaviour s in Scripts())
			{
				if (Runs(s) && s.m_bStarted) Call(s, message);
			}
		}

		private static void SendAll(string message, params object[] args)
		{
			foreach (MonoBehaviour s in Scripts()) Call(s, message, args);
		}

		private static void Quit()
		{
			SendAll("OnApplicationQuit");
			PlayerPrefs.Save();
			Console.Out.Flush();
		}

		/// <summary>
		/// Calls the message by name, private or inherited, as the engine does. An exception is
		/// logged and written to standard error as one line, and the loop goes on.
		/// </summary>
		private static void Call(MonoBehaviour script, string message, params object[] args)
		{
			string key = script.GetType().FullName + "." + message;
			MethodInfo method;
			if (!s_Messages.TryGetValue(key, out method))
			{
				for (Type t = script.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= args.Length);
				}
				s_Messages[key] = method;
			}
			if (method == null) return;
			try
			{
				method.Invoke(script, args.Take(method.GetParameters().Length).ToArray());
			}
			catch (TargetInvocationException e)
			{
				Report(script.GetType().Name + "." + message, e.InnerException ?? e);
			}
		}

		/// <summary>
		/// A script's exception goes to the log, and to standard error as one line.
		/// </summary>
		private static void Report(string where, Exception e)
		{
			Debug.LogError(e);
			Console.Error.WriteLine("Exception in " + where + ": " + e.GetType().Name + ": " + e.Message.Replace('\n', ' '));
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { m_Owner = owner, m_Routine = routine };
			Step(c);
			return c;
		}

		/// <summary>
		/// Runs the coroutine to its next yield; it is dropped once it has ended or failed.
		/// </summary>
		private static void Step(Coroutine c)
		{
			bool more;
			try
			{
				more = c.m_Routine.MoveNext();
			}
			catch (Exception e)
			{
				Report(c.m_Owner.GetType().Name + " coroutine", e);
				more = false;
			}
			s_Coroutines.Remove(c);
			if (!more) return;
			WaitForSeconds wait = c.m_Routine.Current as WaitForSeconds;
			c.m_dResumeAt = wait == null ? 0 : s_dTime + wait.m_fSeconds;
			// A yielded WWW is done in the next frame.
			c.m_bAfterFixedUpdate = c.m_Routine.Current is WaitForFixedUpdate || c.m_Routine.Current is WWW;
			s_Coroutines.Add(c);
		}

		/// <summary>
		/// A coroutine whose object is no longer active ends, as in the engine.
		/// </summary>
		private static void ResumeCoroutines(bool afterFixedUpdate)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (!c.m_Owner.gameObject.active)
				{
					s_Coroutines.Remove(c);
					continue;
				}
				if (c.m_bAfterFixedUpdate == afterFixedUpdate && c.m_dResumeAt <= s_dTime + 1e-9) Step(c);
			}
		}

		private static bool OnScreen(Vector3 world)
		{
			Vector3 p = ScreenPoint(world.x * 100, world.y * 100);
			return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
		}

		private static string PathOf(Transform t)
		{
			return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
		}

		/// <summary>
		/// What a person would see: the screen, every text shown (not fully transparent), every
		/// textured picture with the clip its nearest animation last played, and the sound sources.
		/// Ends with the line "end".
		/// </summary>
		private static void PrintScreen()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("screen ").Append(Screen.width).Append('x').Append(Screen.height)
				.Append(Screen.fullScreen ? " fullscreen" : " window").Append(" quality ").Append(QualitySettings.currentLevel).Append('\n');
			foreach (GameObject go in s_Objects.Where(o => o.active).ToArray())
			{
				TextMesh mesh = go.GetComponent<TextMesh>();
				GUIText gui = go.GetComponent<GUIText>();
				Renderer r = go.renderer;
				if (mesh != null && r != null && r.enabled && (r.sharedMaterial == null || r.sharedMaterial.color.a > 0)
					&& !string.IsNullOrEmpty(mesh.text) && OnScreen(go.transform.position))
				{
					sb.Append("text ").Append(go.name).Append(": ").Append(mesh.text.Replace("\n", "\\n")).Append('\n');
				}
				Vector3 v = go.transform.position;
				if (gui != null && gui.enabled && !string.IsNullOrEmpty(gui.text) && v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1)
				{
					sb.Append("text ").Append(go.name).Append(": ").Append(gui.text.Replace("\n", "\\n")).Append('\n');
				}
				Texture tex = r != null && r.enabled && r.sharedMaterial != null ? r.sharedMaterial.mainTexture : null;
				if (tex != null && OnScreen(go.transform.position))
				{
					Transform t = go.transform;
					while (t != null && t.animation == null) t = t.parent;
					sb.Append("image ").Append(PathOf(go.transform)).Append(' ').Append(tex.name == string.Empty ? "(unnamed)" : tex.name)
						.Append(' ').Append(tex.width).Append('x').Append(tex.height);
					if (t != null && t.animation.m_strClip != string.Empty) sb.Append(" clip ").Append(t.animation.m_strClip);
					sb.Append('\n');
				}
				AudioSource audio = go.GetComponent<AudioSource>();
				if (audio != null)
				{
					sb.Append("audio ").Append(go.name).Append(": ").Append(audio.m_bPlaying ? "playing" : "stopped")
						.Append(" volume ").Append(audio.volume.ToString("0.00", CultureInfo.InvariantCulture))
						.Append(" played ").Append(audio.m_Played.Count);
					if (audio.m_Played.Count > 0) sb.Append(" last ").Append(audio.m_Played[audio.m_Played.Count - 1]);
					sb.Append('\n');
				}
			}
			sb.Append("end\n");
			Console.Out.Write(sb.ToString());
		}
	}
}
