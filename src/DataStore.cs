using System.Linq;
using UnityEngine;

/// <summary>
/// Typed values over PlayerPrefs; each change is saved at once.
/// </summary>
public class DataStore : SingletonGameObject<DataStore>
{
    public bool ContainsKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public bool GetBool(string key)
    {
        return PlayerPrefs.GetInt(key) != 0;
    }

    public void SetBool(string key, bool value)
    {
        SetInt(key, value ? 1 : 0);
    }

    public int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key);
    }

    public void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    public int[] GetIntArray(string key)
    {
        var value = PlayerPrefs.GetString(key);
        return value == string.Empty ? new int[] { } : value.Split(',').Select(int.Parse).ToArray();
    }

    public void AddToIntArray(string key, int value)
    {
        PlayerPrefs.SetString(key, string.Join(",", GetIntArray(key).Concat(new[] { value })));
        PlayerPrefs.Save();
    }
}
