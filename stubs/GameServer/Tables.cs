// Stand-in for the game's server: reads the game's own tables (the CSV bundles the client loads from
// StreamingAssets), so that the rewards and costs a reply names are the ones the tables name.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
	public static class Tables
	{
		static readonly Dictionary<string, List<Dictionary<string, string>>> loaded = new Dictionary<string, List<Dictionary<string, string>>>();

		/// <summary>The table's rows, each a column name to its value.</summary>
		public static List<Dictionary<string, string>> Rows(string name)
		{
			lock (loaded)
			{
				List<Dictionary<string, string>> rows;
				if (!loaded.TryGetValue(name, out rows))
				{
					rows = new List<Dictionary<string, string>>();
					string[] lines = File.ReadAllText(Path.Combine(Assets(), "StreamingAssets/ExternalRes/TableData/CSV", name + ".assetbundle")).Split("\r\n", StringSplitOptions.RemoveEmptyEntries);
					string[] columns = lines[0].Split(',');
					for (int i = 1; i < lines.Length; i++)
					{
						string[] values = lines[i].Split(',');
						var row = new Dictionary<string, string>();
						for (int c = 0; c < columns.Length && c < values.Length; c++)
						{
							row[columns[c]] = values[c];
						}
						rows.Add(row);
					}
					loaded[name] = rows;
				}
				return rows;
			}
		}

		/// <summary>The first row whose column holds the value; null when none does.</summary>
		public static Dictionary<string, string> Find(string name, string column, object value)
		{
			return Rows(name).Find(row => row.TryGetValue(column, out string v) && v == value.ToString());
		}

		// The game's Assets folder: UNITY_DATA_PATH, else the nearest Assets folder above the current
		// directory or this program.
		static string Assets()
		{
			string env = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
			if (!string.IsNullOrEmpty(env))
			{
				return env;
			}
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (string dir = start; dir != null; dir = Path.GetDirectoryName(dir))
				{
					if (Directory.Exists(Path.Combine(dir, "Assets/StreamingAssets")))
					{
						return Path.Combine(dir, "Assets");
					}
				}
			}
			throw new DirectoryNotFoundException("No Assets folder above " + Directory.GetCurrentDirectory());
		}
	}
}
