using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses prefab instances by Resources path: recycled objects wait inactive under the pool until
/// the same path is asked for again.
/// </summary>
public class PoolManager : Singleton<PoolManager>
{
    private Dictionary<string, List<GameObject>> mPool = new Dictionary<string, List<GameObject>>();
    /// <summary>
    /// The path each instance was made from, so RecycleObj knows where to keep it.
    /// </summary>
    private Dictionary<GameObject, string> mObjPaths = new Dictionary<GameObject, string>();

    /// <summary>
    /// A recycled instance of the prefab, active again and moved under parent, or a new one when
    /// none is waiting.
    /// </summary>
    public GameObject CreatePool(string prefabPath, GameObject parent = null)
    {
        List<GameObject> list;
        if (mPool.TryGetValue(prefabPath, out list) && list.Count > 0)
        {
            GameObject go = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
            go.transform.SetParent(parent == null ? null : parent.transform);
            go.SetActive(true);
            return go;
        }

        GameObject newGo = CandyUtils.InstantiatePrefab(prefabPath, parent);
        mObjPaths.Add(newGo, prefabPath);
        return newGo;
    }

    /// <summary>
    /// Turns the object off and keeps it under the pool, away from parents that may be destroyed,
    /// until CreatePool hands it out again.
    /// </summary>
    public void RecycleObj(GameObject go)
    {
        go.SetActive(false);
        go.transform.SetParent(transform);
        string path = mObjPaths[go];
        if (!mPool.ContainsKey(path))
        {
            mPool.Add(path, new List<GameObject>());
        }
        mPool[path].Add(go);
    }
}
