using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Tests
{
	/// <summary>
	/// Runs the host program as a player would: a new process with its own persistent data, the
	/// typed commands on standard input, and what it prints.
	/// </summary>
	public class Game
	{
		public static readonly string Root = Path.GetFullPath(typeof(Game).Assembly.GetCustomAttribute<AssemblyMetadataAttribute>().Value);

		/// <summary>What the engine logged as errors and exceptions, for a failing test's message.</summary>
		public readonly System.Text.StringBuilder errors = new System.Text.StringBuilder();

		public readonly string persistentPath = Directory.CreateTempSubdirectory("game-test").FullName;

		public string Play(params string[] commands)
		{
			var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
			{
				WorkingDirectory = Root,
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
			};
			start.Environment["UNITY_DATA_PATH"] = Path.Combine(Root, "Assets");
			start.Environment["UNITY_PERSISTENT_DATA_PATH"] = persistentPath;
			using (Process process = Process.Start(start))
			{
				process.ErrorDataReceived += (sender, e) => errors.AppendLine(e.Data);
				process.BeginErrorReadLine();
				process.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
				process.StandardInput.Close();
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				return output;
			}
		}
	}
}
