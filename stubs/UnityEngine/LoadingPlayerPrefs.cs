// Stand-in for Unity's PlayerPrefs: int and string values kept in the plain file PlayerPrefs.txt under persistentDataPath, written at each change.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static readonly object fileLock = new object();

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string value;
			int result;
			if (Read().TryGetValue("i:" + key, out value) && int.TryParse(value, out result))
			{
				return result;
			}
			return defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string value;
			if (Read().TryGetValue("s:" + key, out value))
			{
				return value;
			}
			return defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Change(key, "i:" + key, value.ToString());
		}

		public static void SetString(string key, string value)
		{
			Change(key, "s:" + key, value ?? string.Empty);
		}

		public static void DeleteKey(string key)
		{
			Change(key, null, null);
		}

		// A key holds one value: setting it as int drops its string value and the other way round.
		private static void Change(string key, string typedKey, string value)
		{
			lock (fileLock)
			{
				Dictionary<string, string> values = Read();
				values.Remove("i:" + key);
				values.Remove("s:" + key);
				if (typedKey != null)
				{
					values[typedKey] = value;
				}
				StringBuilder text = new StringBuilder();
				foreach (KeyValuePair<string, string> pair in values)
				{
					text.Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value)).Append('\n');
				}
				// Unity keeps changed values in memory until Save or the application quits, but
				// here the whole file is rewritten on every Set or DeleteKey, so a change is
				// already on disk if the program stops early.
				File.WriteAllText(FilePath, text.ToString());
			}
		}

		// Each line is "i:key<TAB>value" or "s:key<TAB>value", with \, tab and newlines escaped.
		private static Dictionary<string, string> Read()
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			lock (fileLock)
			{
				string path = FilePath;
				if (!File.Exists(path))
				{
					return values;
				}
				foreach (string line in File.ReadAllLines(path))
				{
					int tab = line.IndexOf('\t');
					if (tab > 0)
					{
						values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
					}
				}
			}
			return values;
		}

		private static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string s)
		{
			StringBuilder result = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					i++;
					result.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i]);
				}
				else
				{
					result.Append(s[i]);
				}
			}
			return result.ToString();
		}
	}
}
