// Stand-in for the Unity engine (UnityEngine) so the game's scripts run headless; not Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Key/value store saved as JSON to playerprefs.json under Application.persistentDataPath; loaded on first use
	/// and again whenever that folder changes; written on each change.
	/// </summary>
	public static class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store;
		static string loadedFrom;

		static string FilePath
		{
			// Preferences live in a JSON file under Application.persistentDataPath in this stub,
			// unlike Unity, which keeps them in a platform store such as the Windows registry or a
			// macOS plist file.
			get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
		}

		static Store Current
		{
			get
			{
				string path = FilePath;
				if (store == null || loadedFrom != path)
				{
					loadedFrom = path;
					store = null;
					if (File.Exists(path))
					{
						try
						{
							store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path));
						}
						catch (Exception e)
						{
							Console.WriteLine("[engine] PlayerPrefs file unreadable, starting empty: " + e.Message);
						}
					}
					if (store == null)
					{
						store = new Store();
					}
				}
				return store;
			}
		}

		/// <summary>Drops what was loaded, so the next use reads the file again.</summary>
		internal static void Forget()
		{
			store = null;
			loadedFrom = null;
		}

		static void Write()
		{
			Store s = Current;
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			File.WriteAllText(loadedFrom, JsonSerializer.Serialize(s));
		}

		static void Remove(string key)
		{
			Store s = Current;
			s.ints.Remove(key);
			s.floats.Remove(key);
			s.strings.Remove(key);
		}

		public static void SetInt(string key, int value)
		{
			Remove(key);
			Current.ints[key] = value;
			// Each change is written to disk at once here, whereas Unity writes preferences only
			// on Save or when the application quits.
			Write();
		}

		public static void SetFloat(string key, float value)
		{
			Remove(key);
			Current.floats[key] = value;
			Write();
		}

		public static void SetString(string key, string value)
		{
			Remove(key);
			Current.strings[key] = value ?? "";
			Write();
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			int v;
			return Current.ints.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static float GetFloat(string key)
		{
			float v;
			return Current.floats.TryGetValue(key, out v) ? v : 0f;
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Current.strings.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static bool HasKey(string key)
		{
			Store s = Current;
			return s.ints.ContainsKey(key) || s.floats.ContainsKey(key) || s.strings.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Remove(key);
			Write();
		}

		public static void DeleteAll()
		{
			Store s = Current;
			s.ints.Clear();
			s.floats.Clear();
			s.strings.Clear();
			Write();
		}

		public static void Save()
		{
			Write();
		}
	}
}
