// Stand-in for Unity's PlayerPrefs (Unity is the host and is not rebuilt): keys and their typed
// values, kept in memory for the process.

namespace UnityEngine
{
	using System.Collections.Generic;

	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

		public static void SetString(string key, string value)
		{
			prefs[key] = value;
		}

		public static void SetInt(string key, int value)
		{
			prefs[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			prefs[key] = value;
		}

		public static string GetString(string key, string defaultValue)
		{
			return Get(key, defaultValue);
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Get(key, defaultValue);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			return Get(key, defaultValue);
		}

		public static void DeleteKey(string key)
		{
			prefs.Remove(key);
		}

		public static bool HasKey(string key)
		{
			return prefs.ContainsKey(key);
		}

		// A key that holds a value of another type reads as the default, as in Unity.
		private static T Get<T>(string key, T defaultValue)
		{
			object value;
			return prefs.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}
	}
}
