// Stand-in for the EncryptedPlayerPrefs helper script: values go to UnityEngine.PlayerPrefs as they are, each with
// a check value `<key>_check` = MD5 of type, key, value and the `keys` the game sets. A value that is missing or
// fails its check reads as the default.
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class EncryptedPlayerPrefs
{
	public static string[] keys;

	static string Check(string type, string key, string value)
	{
		string salt = keys == null ? "" : string.Join("|", keys);
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(type + "|" + key + "|" + value + "|" + salt));
		return Convert.ToHexString(hash);
	}

	static bool Valid(string type, string key, string value)
	{
		return PlayerPrefs.HasKey(key) && PlayerPrefs.GetString(key + "_check", "") == Check(type, key, value);
	}

	static string Text(float value)
	{
		return value.ToString("R", CultureInfo.InvariantCulture);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.SetString(key + "_check", Check("int", key, value.ToString(CultureInfo.InvariantCulture)));
	}

	public static void SetFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
		PlayerPrefs.SetString(key + "_check", Check("float", key, Text(value)));
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.SetString(key + "_check", Check("string", key, value));
	}

	public static int GetInt(string key, int defaultValue)
	{
		int value = PlayerPrefs.GetInt(key, defaultValue);
		return Valid("int", key, value.ToString(CultureInfo.InvariantCulture)) ? value : defaultValue;
	}

	public static float GetFloat(string key, float defaultValue)
	{
		float value = PlayerPrefs.GetFloat(key, defaultValue);
		return Valid("float", key, Text(value)) ? value : defaultValue;
	}

	public static string GetString(string key, string defaultValue)
	{
		string value = PlayerPrefs.GetString(key, defaultValue);
		return Valid("string", key, value) ? value : defaultValue;
	}

	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
		PlayerPrefs.DeleteKey(key + "_check");
	}
}
