using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;

namespace Tests
{
	/// <summary>
	/// The host program run as a player would: a new process with its own persistent data, typed
	/// commands on standard input, what it prints in answer to each. With a server port it plays
	/// against that server stand-in, else against its own.
	/// </summary>
	public class Game : IDisposable
	{
		public static readonly string Root = Path.GetFullPath(typeof(Game).Assembly.GetCustomAttribute<AssemblyMetadataAttribute>().Value);

		/// <summary>What the engine logged as errors and exceptions, for a failing test's message.</summary>
		public readonly StringBuilder errors = new StringBuilder();

		public readonly string persistentPath = Directory.CreateTempSubdirectory("game-test").FullName;

		readonly Process process;

		public Game(int serverPort = 0)
		{
			var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll") + (serverPort > 0 ? " " + serverPort : ""))
			{
				WorkingDirectory = Root,
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
			};
			start.Environment["UNITY_DATA_PATH"] = Path.Combine(Root, "Assets");
			start.Environment["UNITY_PERSISTENT_DATA_PATH"] = persistentPath;
			process = Process.Start(start);
			process.ErrorDataReceived += (sender, e) => { lock (errors) errors.AppendLine(e.Data); };
			process.BeginErrorReadLine();
			ReadAnswer();
		}

		/// <summary>Carries out one command and returns what the program printed for it.</summary>
		public string Do(string command)
		{
			process.StandardInput.WriteLine(command);
			process.StandardInput.Flush();
			return ReadAnswer();
		}

		public string Play(params string[] commands)
		{
			var output = new StringBuilder();
			foreach (string command in commands)
				output.Append(Do(command));
			return output.ToString();
		}

		/// <summary>
		/// Runs the game a second at a time until the object is on the screen, for at most the
		/// seconds (a battle lasts as long as its blows take), and returns what it shows.
		/// </summary>
		public string WaitFor(string path, int seconds)
		{
			string screen = Do("screen " + path);
			for (int second = 0; second < seconds && screen.StartsWith("no active object"); second++)
			{
				Do("wait 1");
				screen = Do("screen " + path);
			}
			return screen;
		}

		/// <summary>A fresh game from the start: the commands, then quit.</summary>
		public static string Run(params string[] commands)
		{
			using (Game game = new Game())
				return game.Play(commands);
		}

		/// <summary>Reads up to the program's next "> ".</summary>
		string ReadAnswer()
		{
			var answer = new StringBuilder();
			while (!(answer.Length >= 2 && answer[answer.Length - 2] == '>' && answer[answer.Length - 1] == ' ' && (answer.Length == 2 || answer[answer.Length - 3] == '\n')))
			{
				int c = process.StandardOutput.Read();
				if (c < 0)
					throw new InvalidOperationException("The game ended: " + answer + errors);
				answer.Append((char)c);
			}
			return answer.ToString(0, answer.Length - 2);
		}

		public void Dispose()
		{
			process.StandardInput.WriteLine("quit");
			process.WaitForExit();
			process.Dispose();
		}
	}
}
