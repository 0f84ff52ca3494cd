using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Game helpers for finding objects, loading prefabs, angles, lists and click throttling.
/// </summary>
public class CandyUtils
{
    /// <summary>
    /// The texture taken by the last DoSnapshot.
    /// </summary>
    public static Texture2D s_lastCSTexture = null;

    /// <summary>
    /// Last accepted click time per key, in real time.
    /// </summary>
    private static Dictionary<string, float> sClickTimes = new Dictionary<string, float>();

    /// <summary>
    /// Finds the first descendant with this name at any depth, inactive ones included. Returns
    /// null when there is none.
    /// </summary>
    public static GameObject FindGameObject(GameObject root, string name)
    {
        Transform child = FindChild(root.transform, name);
        if (child == null)
        {
            return null;
        }
        return child.gameObject;
    }

    /// <summary>
    /// Same as above under the active object named rootName.
    /// </summary>
    public static GameObject FindGameObject(string rootName, string name)
    {
        return FindGameObject(GameObject.Find(rootName), name);
    }

    private static Transform FindChild(Transform parent, string name)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            if (child.name == name)
            {
                return child;
            }
            Transform found = FindChild(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    public static T FindComponent<T>(GameObject root, string name) where T : Component
    {
        GameObject go = FindGameObject(root, name);
        if (go == null)
        {
            return null;
        }
        return go.GetComponent<T>();
    }

    /// <summary>
    /// Instantiates the prefab at the Resources path under parent, or at the scene root when
    /// parent is null.
    /// </summary>
    public static GameObject InstantiatePrefab(string path, GameObject parent = null)
    {
        GameObject prefab = Resources.Load<GameObject>(path);
        return Object.Instantiate(prefab, parent == null ? null : parent.transform);
    }

    /// <summary>
    /// Turns off every direct child.
    /// </summary>
    public static void DisableAllChildren(GameObject go)
    {
        for (int i = 0; i < go.transform.childCount; i++)
        {
            go.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Destroys every direct child at once, so they are gone within the same frame.
    /// </summary>
    public static void DestoryAllChildren(GameObject go)
    {
        for (int i = go.transform.childCount - 1; i >= 0; i--)
        {
            Object.DestroyImmediate(go.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Unit vector at this angle in degrees from the x axis, counterclockwise.
    /// </summary>
    public static Vector2 AngleToVector2(float angle)
    {
        float rad = angle * Mathf.Deg2Rad;
        return new Vector2(Mathf.Cos(rad), Mathf.Sin(rad));
    }

    /// <summary>
    /// Angle of v in degrees from the x axis, counterclockwise, -180..180.
    /// </summary>
    public static float Vector2ToAngle(Vector2 v)
    {
        return Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// Shuffles the list in place.
    /// </summary>
    public static void Reshuffle<T>(List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }

    /// <summary>
    /// One element picked at random.
    /// </summary>
    public static T RandomList<T>(List<T> list)
    {
        return list[Random.Range(0, list.Count)];
    }

    /// <summary>
    /// True when this key was not accepted within the last interval seconds of real time; an
    /// accepted click restarts the wait for its key only.
    /// </summary>
    public static bool CanClick(string key, float interval)
    {
        float now = Time.realtimeSinceStartup;
        if (sClickTimes.ContainsKey(key) && now - sClickTimes[key] < interval)
        {
            return false;
        }
        sClickTimes[key] = now;
        return true;
    }

    /// <summary>
    /// Every Text under go, inactive ones included, whose object's name starts with "@" gets the
    /// StringTemplate text keyed by the rest of the name.
    /// </summary>
    public static void AutoSetLabel(GameObject go)
    {
        foreach (Text label in go.GetComponentsInChildren<Text>(true))
        {
            string name = label.gameObject.name;
            if (name.StartsWith("@"))
            {
                label.text = StringTemplate.Tem(name.Substring(1)).text;
            }
        }
    }

    public static void ResetTransform(GameObject go)
    {
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Captures the screen into s_lastCSTexture.
    /// </summary>
    public static void DoSnapshot()
    {
        s_lastCSTexture = ScreenCapture.CaptureScreenshotAsTexture();
    }
}
