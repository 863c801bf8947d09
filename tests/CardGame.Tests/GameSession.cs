using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace CardGame.Tests
{
	/// <summary>
	/// The built program, started as the README says in a temporary folder of its own and driven by
	/// typed commands; the screen is read back from its output.
	/// </summary>
	public sealed class GameSession
	{
		public readonly string Dir;
		private readonly Process m_Process;
		private readonly StringBuilder m_Errors = new StringBuilder();
		private readonly List<string> m_Output = new List<string>();

		private static readonly HashSet<string> s_Dirs = new HashSet<string>();

		static GameSession()
		{
			AppDomain.CurrentDomain.ProcessExit += delegate
			{
				lock (s_Dirs) foreach (string d in s_Dirs) Directory.Delete(d, true);
			};
		}

		private static string NewDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "cardgame-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			lock (s_Dirs) s_Dirs.Add(dir);
			return dir;
		}

		public GameSession(string dir = null, params string[] components)
		{
			Dir = dir ?? NewDir();
			string root = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(root, "CardGame.sln"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
			ProcessStartInfo info = new ProcessStartInfo("dotnet")
			{
				WorkingDirectory = Dir,
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				StandardOutputEncoding = Encoding.UTF8
			};
			info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "CardGame.dll"));
			foreach (string c in components) info.ArgumentList.Add(c);
			info.Environment["LC_ALL"] = "C";
			info.Environment["PATH"] = Path.Combine(root, "stubs", "bin") + ":" + Environment.GetEnvironmentVariable("PATH");
			m_Process = Process.Start(info);
			m_Process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (m_Errors) m_Errors.AppendLine(e.Data); };
			m_Process.BeginErrorReadLine();
		}

		public string UserData { get { return Path.Combine(Dir, "userdata"); } }
		public string Prefs { get { return File.ReadAllText(Path.Combine(UserData, "PlayerPrefs.txt")); } }
		public string Log { get { return File.ReadAllText(Path.Combine(UserData, "Player.log")); } }

		/// <summary>
		/// Every line the program printed outside the screen listings so far.
		/// </summary>
		public IReadOnlyList<string> Output { get { return m_Output; } }

		/// <summary>
		/// Writes settings before the program starts, in its "type key=value" format.
		/// </summary>
		public static string PrefsDir(params string[] lines)
		{
			string dir = NewDir();
			Directory.CreateDirectory(Path.Combine(dir, "userdata"));
			File.WriteAllText(Path.Combine(dir, "userdata", "PlayerPrefs.txt"), string.Join("\n", lines) + "\n");
			return dir;
		}

		public static GameSession WithPrefs(params string[] lines)
		{
			return new GameSession(PrefsDir(lines));
		}

		public GameSession Send(params string[] commands)
		{
			foreach (string c in commands) m_Process.StandardInput.WriteLine(c);
			m_Process.StandardInput.Flush();
			return this;
		}

		/// <summary>
		/// The screen listing, without its first and last line.
		/// </summary>
		public List<string> Screen()
		{
			Send("screen");
			List<string> lines = new List<string>();
			string line;
			while ((line = m_Process.StandardOutput.ReadLine()) != "end")
			{
				Assert.True(line != null, "the program ended: " + m_Errors);
				if (line.StartsWith("screen ")) lines.Clear();
				else if (line.StartsWith("open ")) m_Output.Add(line);
				else lines.Add(line);
			}
			return lines;
		}

		public string ScreenHeader()
		{
			Send("screen");
			string header = m_Process.StandardOutput.ReadLine();
			while (m_Process.StandardOutput.ReadLine() != "end") { }
			return header;
		}

		/// <summary>
		/// The text of the object named so, or null when none is shown.
		/// </summary>
		public static string Text(List<string> screen, string name)
		{
			string line = screen.FirstOrDefault(l => l.StartsWith("text " + name + ": "));
			return line == null ? null : line.Substring(("text " + name + ": ").Length);
		}

		public string Text(string name)
		{
			return Text(Screen(), name);
		}

		/// <summary>
		/// The cards on the board, each with the symbol it shows.
		/// </summary>
		public Dictionary<string, string> Cards()
		{
			Dictionary<string, string> cards = new Dictionary<string, string>();
			foreach (string line in Screen())
			{
				Match m = Regex.Match(line, @"^image game/(card_\d\d)/anim/(symbol_\d\d) ");
				if (m.Success) cards[m.Groups[1].Value] = m.Groups[2].Value;
			}
			return cards;
		}

		public List<string[]> Pairs()
		{
			return Cards().GroupBy(kv => kv.Value).Select(g => g.Select(kv => kv.Key).ToArray()).ToList();
		}

		public GameSession Turn(string first, string second)
		{
			return Send("click " + first, "click " + second, "wait 0.6");
		}

		/// <summary>
		/// Finds every pair, then waits for the results screen.
		/// </summary>
		public GameSession Solve()
		{
			foreach (string[] pair in Pairs()) Turn(pair[0], pair[1]);
			return Send("wait 2");
		}

		public GameSession NewGame()
		{
			return Send("wait 1", "click newgame", "wait 3");
		}

		/// <summary>
		/// Ends the input (unless the program quits by itself), waits for the program to end and fails
		/// on any script exception or command error on standard error.
		/// </summary>
		public void Quit(bool closeInput = true)
		{
			if (closeInput) m_Process.StandardInput.Close();
			string rest = m_Process.StandardOutput.ReadToEnd();
			m_Output.AddRange(rest.Split('\n', StringSplitOptions.RemoveEmptyEntries));
			Assert.True(m_Process.WaitForExit(60000), "the program did not end");
			m_Process.WaitForExit();
			Assert.Equal(string.Empty, m_Errors.ToString());
		}
	}
}
