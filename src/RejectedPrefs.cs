using UnityEngine;

/// <summary>
/// Booleans kept in PlayerPrefs. local marks the device's own record, such as the local record of
/// unlocks; this project has no cloud store, so every record is local.
/// </summary>
public static class RejectedPrefs
{
	public static bool GetBool(string key, bool defaultValue, bool local)
	{
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
	}

	public static void SetBool(string key, bool value, bool local)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public static void Delete(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}
}
