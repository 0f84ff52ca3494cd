using UnityEngine;
using LitJson;

/// <summary>
/// An in-memory store only. Persisting it is left to callers via ToJson and Serialize.
/// </summary>
public class MTPlayerPrefs
{

    static JsonData sJsonRoot = new JsonData();


    /// <summary>
    /// Returns the value corresponding to key in the preference file if it exists.
    /// If it doesn't exist, will return defaultValue.
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static float GetFloat(string key)
    {
        return GetFloat(key, 0f);
    }

    /// <summary>
    /// Returns the value corresponding to key in the preference file if it exists.
    /// If it doesn't exist, will return defaultValue.
    /// </summary>
    /// <param name="key"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    public static float GetFloat(string key, float defaultValue)
    {
        float ret = defaultValue;
        // The type is checked, so a key stored by SetInt reads back as the default through
        // GetFloat.
        if (sJsonRoot.Keys.Contains(key) && sJsonRoot[key].IsDouble)
        {
            // Values are held as double, so reading them back narrows to float.
            ret = (float)(double)sJsonRoot[key];
        }
        return ret;
    }

    /// <summary>
    /// Returns the value corresponding to key in the preference file if it exists.
    /// If it doesn't exist, will return defaultValue.
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static int GetInt(string key)
    {
        return GetInt(key, 0);
    }

    /// <summary>
    /// Returns the value corresponding to key in the preference file if it exists.
    /// If it doesn't exist, will return defaultValue.
    /// </summary>
    /// <param name="key"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    public static int GetInt(string key, int defaultValue)
    {
        int ret = defaultValue;
        // Only values held as int are returned, and any other type yields defaultValue.
        if (sJsonRoot.Keys.Contains(key) && sJsonRoot[key].IsInt)
        {
            ret = (int)sJsonRoot[key];
        }
        return ret;
    }

    /// <summary>
    /// Returns the value corresponding to key in the preference file if it exists.
    /// If it doesn't exist, will return defaultValue.
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static string GetString(string key)
    {
        return GetString(key, "");
    }

    /// <summary>
    /// Returns the value corresponding to key in the preference file if it exists.
    /// If it doesn't exist, will return defaultValue.
    /// </summary>
    /// <param name="key"></param>
    /// <param name="defaultValue"></param>
    /// <returns></returns>
    public static string GetString(string key, string defaultValue)
    {
        string ret = defaultValue;
        if (sJsonRoot.Keys.Contains(key) && sJsonRoot[key].IsString)
        {
            ret = sJsonRoot[key].ToString();
        }
        return ret;
    }

    /// <summary>
    /// Sets the value of the preference identified by key.
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static void SetFloat(string key, float value)
    {
        // Stored as double so that GetFloat's IsDouble check matches.
        sJsonRoot[key] = (double)value;
    }

    /// <summary>
    /// Sets the value of the preference identified by key.
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static void SetInt(string key, int value)
    {
        sJsonRoot[key] = value;
    }

    /// <summary>
    /// Sets the value of the preference identified by key.
    /// </summary>
    /// <param name="key"></param>
    /// <param name="value"></param>
    public static void SetString(string key, string value)
    {
        sJsonRoot[key] = value;
    }

    /// <summary>
    /// Returns true if key exists in the preferences.
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static bool HasKey(string key)
    {
        return sJsonRoot.Keys.Contains(key);
    }

    /// <summary>
    /// clear all data
    /// </summary>
    public static void Clear()
    {
        sJsonRoot.Clear();
    }


    /// <summary>
    /// To the json.
    /// </summary>
    /// <returns>The json.</returns>
    public static string ToJson()
    {
        return sJsonRoot.ToJson();
    }

    /// <summary>
    /// Serialize the specified json.
    /// </summary>
    /// <param name="json">Json.</param>
    public static void Serialize(string json)
    {
        // Replaces the whole store, and any values set before are dropped.
        sJsonRoot = JsonMapper.ToObject(json);
    }

    public static void Serialize(JsonData jsonData)
    {
        sJsonRoot = jsonData;
    }
}
