// Stand-in for the PlayerPrefsX add-on: an int array kept in one PlayerPrefs key, comma-separated.
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
    public static int[] GetIntArray(string key)
    {
        string values = PlayerPrefs.GetString(key);
        return values == "" ? new int[0] : values.Split(',').Select(int.Parse).ToArray();
    }
    public static void SetIntArray(string key, int[] values)
    {
        PlayerPrefs.SetString(key, string.Join(",", values));
    }
}
