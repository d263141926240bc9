/*
 * Saves and loads a subclass as JSON in PlayerPrefs under the subclass's type name, so each type
 * has one save slot and a Save overwrites the last.
 */
using UnityEngine;

/// <summary>
/// 本地数据：以T的类名为键，用JsonUtility存进PlayerPrefs
/// </summary>
public class LocalDataBase<T> where T : LocalDataBase<T>
{
    //存盘
    public void Save()
    {
        PlayerPrefs.SetString(typeof(T).Name, JsonUtility.ToJson(this));
        PlayerPrefs.Save();
    }

    //读盘，没有存档时返回null
    public static T Load()
    {
        string json = PlayerPrefs.GetString(typeof(T).Name, string.Empty);
        if (string.IsNullOrEmpty(json))
        {
            return null;
        }
        return JsonUtility.FromJson<T>(json);
    }
}
