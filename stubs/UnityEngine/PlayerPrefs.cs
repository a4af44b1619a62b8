// Stand-in of the Unity engine: PlayerPrefs, kept in playerprefs.txt under persistentDataPath (one "key<TAB>type<TAB>value" line each).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private const string FileName = "playerprefs.txt";
		private static readonly object Sync = new object();
		private static Dictionary<string, object> _prefs;
		private static string _file;

		public static bool HasKey(string key) { return Prefs().ContainsKey(key); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return Prefs().TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static float GetFloat(string key)
		{
			object v;
			return Prefs().TryGetValue(key, out v) && v is float ? (float)v : 0f;
		}

		public static string GetString(string key)
		{
			object v;
			return Prefs().TryGetValue(key, out v) && v is string ? (string)v : string.Empty;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }

		public static void Save()
		{
			lock (Sync)
			{
				Dictionary<string, object> prefs = Prefs();
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, object> p in prefs)
				{
					string type = p.Value is int ? "int" : p.Value is float ? "float" : "string";
					string value = p.Value is float ? ((float)p.Value).ToString("R", CultureInfo.InvariantCulture)
						: Convert.ToString(p.Value, CultureInfo.InvariantCulture);
					sb.Append(Escape(p.Key)).Append('\t').Append(type).Append('\t').Append(Escape(value)).Append('\n');
				}
				string tmp = _file + ".tmp";
				File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
				File.Move(tmp, _file, true);
			}
		}

		/// <summary>
		/// Each set rewrites the whole file through Save at once, while Unity keeps changes in
		/// memory until Save is called or the application quits.
		/// </summary>
		private static void Set(string key, object value)
		{
			lock (Sync)
			{
				Prefs()[key] = value;
				Save();
			}
		}

		private static Dictionary<string, object> Prefs()
		{
			lock (Sync)
			{
				string file = Path.Combine(Application.persistentDataPath, FileName);
				if (_prefs != null && file == _file) return _prefs;
				_file = file;
				_prefs = new Dictionary<string, object>();
				if (File.Exists(file))
				{
					foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
					{
						string[] f = line.Split('\t');
						if (f.Length != 3) continue;
						string key = Unescape(f[0]), value = Unescape(f[2]);
						int i;
						float fl;
						if (f[1] == "int" && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) _prefs[key] = i;
						else if (f[1] == "float" && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out fl)) _prefs[key] = fl;
						else if (f[1] == "string") _prefs[key] = value;
					}
				}
				return _prefs;
			}
		}

		private static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}
	}
}
