// Stand-in for the Unity engine: PlayerPrefs, kept in <persistentDataPath>/PlayerPrefs.txt.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Keeps preferences in a dictionary read lazily from a tab-separated file under
	/// persistentDataPath and read again after Reload or when that path changes. Unlike Unity,
	/// which saves on quit or on PlayerPrefs.Save, every SetInt or SetString rewrites the whole
	/// file at once.
	/// </summary>
	public static class PlayerPrefs
	{
		// One line per key: <key>\t<i|f|s>\t<value>; tabs, newlines and backslashes in strings are escaped.
		static Dictionary<string, (char kind, string value)> prefs;
		static string loadedFrom;

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		public static void Reload() { prefs = null; }

		static Dictionary<string, (char kind, string value)> Prefs
		{
			get
			{
				string file = FilePath;
				if (prefs != null && loadedFrom == file) return prefs;
				prefs = new Dictionary<string, (char, string)>();
				loadedFrom = file;
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file))
					{
						string[] p = line.Split('\t');
						if (p.Length == 3 && p[1].Length == 1) prefs[Unescape(p[0])] = (p[1][0], Unescape(p[2]));
					}
				return prefs;
			}
		}

		static void Write()
		{
			var lines = new List<string>();
			foreach (var kv in Prefs) lines.Add(Escape(kv.Key) + "\t" + kv.Value.kind + "\t" + Escape(kv.Value.value));
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllLines(FilePath, lines);
		}

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s)
		{
			if (s.IndexOf('\\') < 0) return s;
			var sb = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		static void Set(string key, char kind, string value) { Prefs[key] = (kind, value); Write(); }
		static bool TryGet(string key, char kind, out string value)
		{
			value = null;
			if (!Prefs.TryGetValue(key, out var e) || e.kind != kind) return false;
			value = e.value;
			return true;
		}

		public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
		public static void SetString(string key, string value) => Set(key, 's', value ?? "");

		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) =>
			TryGet(key, 'i', out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int r) ? r : defaultValue;
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => TryGet(key, 's', out string v) ? v : defaultValue;

		public static bool HasKey(string key) => Prefs.ContainsKey(key);
	}
}
