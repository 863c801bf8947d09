// Engine stand-in: application, screen, time, log, saved settings and input, only what the game's
// scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7
	}

	public enum SystemLanguage
	{
		English = 10,
		French = 14,
		German = 15,
		Italian = 21,
		Spanish = 34
	}

	public enum QualityLevel
	{
		Simple = 2,
		Good = 3,
		Beautiful = 4
	}

	/// <summary>
	/// The folders come from the settings UNITY_DATA_PATH and UNITY_PERSISTENT_DATA_PATH
	/// (environment variables), by default game/Data and userdata under the current folder.
	/// </summary>
	public static class Application
	{
		public static readonly string dataPath = Setting("UNITY_DATA_PATH", Path.Combine("game", "Data"));
		public static readonly string persistentDataPath = Setting("UNITY_PERSISTENT_DATA_PATH", "userdata");
		public static bool runInBackground;

		/// <summary>
		/// This is always OSXPlayer in this stub, whatever the machine; Unity reports the platform
		/// the player actually runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.OSXPlayer; } }
		/// <summary>
		/// This is always false here; in Unity it is true when running inside the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }

		public static SystemLanguage systemLanguage
		{
			get
			{
				// Only five languages are told apart, and any other culture gives English, where
				// Unity would report that language itself.
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "de": return SystemLanguage.German;
					case "fr": return SystemLanguage.French;
					case "it": return SystemLanguage.Italian;
					case "es": return SystemLanguage.Spanish;
					default: return SystemLanguage.English;
				}
			}
		}

		private static string Setting(string variable, string fallback)
		{
			string value = Environment.GetEnvironmentVariable(variable);
			string path = Path.GetFullPath(string.IsNullOrEmpty(value) ? fallback : value).Replace('\\', '/');
			Directory.CreateDirectory(path);
			return path;
		}

		/// <summary>
		/// Ends the program at the end of this frame, after OnApplicationQuit.
		/// </summary>
		public static void Quit()
		{
			PlayerLoop.s_bQuit = true;
		}

		/// <summary>
		/// The browser stand-in: prints the address.
		/// </summary>
		public static void OpenURL(string url)
		{
			Console.WriteLine("open URL " + url);
		}

		/// <summary>
		/// Swaps to the scene registered under that name at the end of this frame.
		/// </summary>
		public static void LoadLevel(string name)
		{
			PlayerLoop.s_strNextScene = name;
		}
	}

	/// <summary>
	/// A 1024x768 window; the machine offers four resolutions.
	/// </summary>
	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static bool fullScreen;

		public static Resolution[] resolutions
		{
			get
			{
				return new[]
				{
					new Resolution { width = 800, height = 600 },
					new Resolution { width = 1024, height = 768 },
					new Resolution { width = 1280, height = 1024 },
					new Resolution { width = 1920, height = 1080 }
				};
			}
		}

		/// <summary>
		/// Only stores the values; Unity also changes the actual window or display mode.
		/// </summary>
		public static void SetResolution(int w, int h, bool full)
		{
			width = w;
			height = h;
			fullScreen = full;
		}
	}

	public static class QualitySettings
	{
		public static QualityLevel currentLevel = QualityLevel.Good;
	}

	public static class SystemInfo
	{
		/// <summary>
		/// This is a fixed 512 in this stub; Unity returns the graphics card's memory in megabytes.
		/// </summary>
		public static int graphicsMemorySize { get { return 512; } }
	}

	public static class Time
	{
		public static float deltaTime { get { return (float)PlayerLoop.FRAME_TIME; } }
		public static float time { get { return (float)PlayerLoop.s_dTime; } }
	}

	/// <summary>
	/// Writes to Player.log in the persistent data folder.
	/// </summary>
	public static class Debug
	{
		private static StreamWriter s_Log;

		private static void Write(string line)
		{
			if (s_Log == null)
			{
				s_Log = new StreamWriter(Path.Combine(Application.persistentDataPath, "Player.log"), false, new UTF8Encoding(false));
				s_Log.AutoFlush = true;
			}
			s_Log.WriteLine(line);
		}

		public static void Log(object message)
		{
			Write(message == null ? "Null" : message.ToString());
		}

		public static void LogError(object message)
		{
			Write("Error: " + (message == null ? "Null" : message.ToString()));
		}
	}

	/// <summary>
	/// Settings typed as the engine keeps them, in PlayerPrefs.txt in the persistent data folder:
	/// one "type key=value" a line, a backslash escaping backslash and line break. Read at start,
	/// written on quit.
	/// </summary>
	public static class PlayerPrefs
	{
		private static readonly SortedDictionary<string, object> s_Values = new SortedDictionary<string, object>(StringComparer.Ordinal);

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		public static bool HasKey(string key) { return s_Values.ContainsKey(key); }
		public static void DeleteKey(string key) { s_Values.Remove(key); }
		public static void DeleteAll() { s_Values.Clear(); }

		public static void SetInt(string key, int value) { s_Values[key] = value; }
		public static void SetFloat(string key, float value) { s_Values[key] = value; }
		public static void SetString(string key, string value) { s_Values[key] = value; }

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return s_Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static float GetFloat(string key, float defaultValue)
		{
			object v;
			return s_Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return s_Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, string.Empty); }

		internal static void Load()
		{
			s_Values.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				int space = line.IndexOf(' ');
				int equals = line.IndexOf('=');
				if (space < 0 || equals < space) continue;
				string key = line.Substring(space + 1, equals - space - 1);
				string value = Unescape(line.Substring(equals + 1));
				switch (line.Substring(0, space))
				{
					case "int": s_Values[key] = int.Parse(value, CultureInfo.InvariantCulture); break;
					case "float": s_Values[key] = float.Parse(value, CultureInfo.InvariantCulture); break;
					default: s_Values[key] = value; break;
				}
			}
		}

		internal static void Save()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in s_Values)
			{
				string type = kv.Value is int ? "int" : (kv.Value is float ? "float" : "string");
				string value = Convert.ToString(kv.Value, CultureInfo.InvariantCulture).Replace("\\", "\\\\").Replace("\n", "\\n");
				sb.Append(type).Append(' ').Append(kv.Key).Append('=').Append(value).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString());
		}

		private static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					i++;
					sb.Append(s[i] == 'n' ? '\n' : s[i]);
				}
				else sb.Append(s[i]);
			}
			return sb.ToString();
		}
	}

	public static class Input
	{
		public static Vector3 mousePosition;
	}

	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		MouseMove = 2,
		MouseDrag = 3,
		KeyDown = 4,
		KeyUp = 5,
		ScrollWheel = 6,
		Repaint = 7,
		Ignore = 11
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Return = 13,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	public class Event
	{
		public static Event current;

		public EventType type;
		public KeyCode keyCode;
		public char character;
		public Vector2 mousePosition;
		public Vector2 delta;

		public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
		/// <summary>
		/// This is always false here; Unity sets it for function, arrow and similar keys.
		/// </summary>
		public bool functionKey { get { return false; } }
	}
}
