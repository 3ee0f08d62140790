using UnityEngine;

/// <summary>
/// PlayerPrefs access for the user's saved values. Values go through PlayerPrefs as they are:
/// no cipher is applied. Decrypt decodes nothing (the encrypted CSV resources stay closed), so it
/// hands back no data.
/// </summary>
public static class SecurityPlayerPrefs
{
	public static int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static string GetString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	/// <summary>
	/// Decodes nothing: the result is empty whatever the input, and the error says why.
	/// </summary>
	public static byte[] Decrypt(byte[] data)
	{
		Debug.LogError("[SecurityPlayerPrefs] Decrypt is not available, " + (data == null ? 0 : data.Length) + " bytes left undecoded");
		return new byte[0];
	}
}
