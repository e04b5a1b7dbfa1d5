/*
 * Wraps Unity PlayerPrefs so that every key is NAME_PREFIX plus the given name, storing and
 * reading strings, ints, longs, floats and booleans, with empty, zero or false defaults for
 * missing keys.
 */
namespace CommonLib
{
	using UnityEngine;

	public class LocalStorageUtils
	{
		/// <summary>
		/// Write-only from outside; set it before any read or write, since entries stored under
		/// another prefix are not found.
		/// </summary>
		public static string NAME_PREFIX { private get; set; } = "";

		public static void storeLocally(string name, string value)
		{
			PlayerPrefs.SetString(NAME_PREFIX + name, value);
		}

		public static void storeLocally(string name, int value)
		{
			PlayerPrefs.SetInt(NAME_PREFIX + name, value);
		}

		/// <summary>
		/// PlayerPrefs has no long type, so longs are stored as decimal text and getLongValue
		/// parses them back.
		/// </summary>
		public static void storeLocally(string name, long value)
		{
			PlayerPrefs.SetString(NAME_PREFIX + name, value.ToString());
		}

		public static void storeLocally(string name, float value)
		{
			PlayerPrefs.SetFloat(NAME_PREFIX + name, value);
		}

		public static void storeLocally(string name, bool value)
		{
			PlayerPrefs.SetInt(NAME_PREFIX + name, value ? 1 : 0);
		}

		public static string getStringValue(string name)
		{
			return PlayerPrefs.GetString(NAME_PREFIX + name, "");
		}

		public static int getIntValue(string name)
		{
			return PlayerPrefs.GetInt(NAME_PREFIX + name, 0);
		}

		public static long getLongValue(string name)
		{
			// Throws if the text stored under this key is not a whole number within long range.
			return long.Parse(PlayerPrefs.GetString(NAME_PREFIX + name, "0"));
		}

		public static float getFloatValue(string name)
		{
			return PlayerPrefs.GetFloat(NAME_PREFIX + name, 0f);
		}

		public static bool getBooleanValue(string name)
		{
			return PlayerPrefs.GetInt(NAME_PREFIX + name, 0) == 1;
		}

		public static void clearData(string name)
		{
			PlayerPrefs.DeleteKey(NAME_PREFIX + name);
		}

		public static bool hasEntry(string name)
		{
			return PlayerPrefs.HasKey(NAME_PREFIX + name);
		}
	}
}
