using UnityEngine;

/// <summary>
/// Framework helpers for the system language, component lookup and prefab loading.
/// </summary>
public class MTUtils
{
    /// <summary>
    /// The system language in lower case, e.g. "chinese" or "english".
    /// </summary>
    public static string GetLanguage()
    {
        return Application.systemLanguage.ToString().ToLower();
    }

    /// <summary>
    /// The first T under root, inactive ones included, on an object with this name; null when none.
    /// </summary>
    public static T FindComponent<T>(GameObject root, string name) where T : Component
    {
        foreach (T component in root.GetComponentsInChildren<T>(true))
        {
            if (component.gameObject.name == name)
            {
                return component;
            }
        }
        return null;
    }

    /// <summary>
    /// Instantiates the prefab at the Resources path under parent, or at the scene root when
    /// parent is null.
    /// </summary>
    public static GameObject Instantiate(string path, Transform parent = null)
    {
        return Object.Instantiate(Resources.Load<GameObject>(path), parent);
    }
}
