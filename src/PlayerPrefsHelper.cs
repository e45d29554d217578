using UnityEngine;

/// <summary>
/// Reads and writes the game's stored integers; every write is saved at once.
/// </summary>
public static class PlayerPrefsHelper
{
    public static int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }
}
