// Stand-in for the Unity engine's PlayerPrefs (string keys kept in one file in persistentDataPath).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private const string FileName = "playerprefs.json";

		private static Dictionary<string, string> values;
		private static string loadedFrom;

		static PlayerPrefs()
		{
			// A reset stands for a restart of the program: the keys are read again from the file.
			Host.Resetting += () => loadedFrom = null;
		}

		private static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

		// Loads the file when first needed and again whenever persistentDataPath changed.
		private static Dictionary<string, string> Values
		{
			get
			{
				string path = FilePath;
				if (values == null || loadedFrom != path)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(path))
					{
						try
						{
							values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
								?? new Dictionary<string, string>();
						}
						catch (JsonException)
						{
							Debug.LogWarning("PlayerPrefs: unreadable " + path + ", starting empty");
						}
					}
					loadedFrom = path;
				}
				return values;
			}
		}

		public static string GetString(string key) => GetString(key, "");

		public static string GetString(string key, string defaultValue) =>
			Values.TryGetValue(key, out string value) ? value : defaultValue;

		public static void SetString(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		public static bool HasKey(string key) => Values.ContainsKey(key);

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		public static void Save()
		{
			Dictionary<string, string> current = Values;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(current, new JsonSerializerOptions { WriteIndented = true }));
		}
	}
}
