// Stand-in for the Unity engine's PlayerPrefs (stubs/UnityEngine): kept in PlayerPrefs.json under
// Application.DataRoot, written on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> Values;

		static string FilePath
		{
			get { return Path.Combine(Application.DataRoot, "PlayerPrefs.json"); }
		}

		static Dictionary<string, string> Store
		{
			get
			{
				if (Values == null)
				{
					Values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
						: new Dictionary<string, string>();
				}
				return Values;
			}
		}

		internal static void Reload()
		{
			Values = null;
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.DataRoot);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Store));
		}

		/// <summary>
		/// Every set writes the file at once, where Unity keeps changes in memory until Save is
		/// called or the application quits.
		/// </summary>
		static void Set(string key, string value)
		{
			Store[key] = value;
			Save();
		}

		public static bool HasKey(string key)
		{
			return Store.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			if (Store.Remove(key))
			{
				Save();
			}
		}

		public static void DeleteAll()
		{
			Store.Clear();
			Save();
		}

		public static void SetString(string key, string value)
		{
			Set(key, value ?? "");
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Store.TryGetValue(key, out string value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Store.TryGetValue(key, out string value) && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int result) ? result : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Store.TryGetValue(key, out string value) && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float result) ? result : defaultValue;
		}
	}
}
