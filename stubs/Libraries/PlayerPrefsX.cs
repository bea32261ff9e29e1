/*
 * Stand-in for the PlayerPrefsX array helper over PlayerPrefs: int, bool and string arrays kept
 * as JSON under one key; a missing key reads as an empty array.
 */
using System.Text.Json;
using UnityEngine;

public static class PlayerPrefsX
{
	static T[] Get<T>(string key)
	{
		return PlayerPrefs.HasKey(key) ? JsonSerializer.Deserialize<T[]>(PlayerPrefs.GetString(key)) ?? new T[0] : new T[0];
	}
	static bool Set<T>(string key, T[] values)
	{
		PlayerPrefs.SetString(key, JsonSerializer.Serialize(values));
		return true;
	}

	public static bool SetIntArray(string key, int[] values) { return Set(key, values); }
	public static int[] GetIntArray(string key) { return Get<int>(key); }
	public static bool SetBoolArray(string key, bool[] values) { return Set(key, values); }
	public static bool[] GetBoolArray(string key) { return Get<bool>(key); }
	public static bool SetStringArray(string key, string[] values) { return Set(key, values); }
	public static string[] GetStringArray(string key) { return Get<string>(key); }
}
