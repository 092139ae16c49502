// Replacement for PlayerPrefsX: an int array kept in PlayerPrefs as one comma-separated string.
using System;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
    public static void SetIntArray(string key, int[] intArray)
    {
        PlayerPrefs.SetString(key, string.Join(",", intArray));
    }

    public static int[] GetIntArray(string key)
    {
        string stored = PlayerPrefs.GetString(key);
        return stored.Length == 0 ? new int[0] : stored.Split(',').Select(int.Parse).ToArray();
    }
}
