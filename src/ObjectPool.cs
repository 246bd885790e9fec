using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GameObjects pooled by prefab path: a recycled object is hidden and handed out again by the next request for
/// its path. Also caches the assets it loads, by path.
/// </summary>
public static class ObjectPool
{
    private static Dictionary<string, Object> _prefabs = new Dictionary<string, Object>();
    /// <summary>
    /// Recycled objects waiting for reuse, by path.
    /// </summary>
    private static Dictionary<string, List<GameObject>> _free = new Dictionary<string, List<GameObject>>();
    /// <summary>
    /// The path of every object this pool made, by instance id.
    /// </summary>
    private static Dictionary<int, string> _paths = new Dictionary<int, string>();

    public static T GetPrefab<T>(string path) where T : Object
    {
        string key = typeof(T).FullName + ":" + path;
        Object prefab;
        if (!_prefabs.TryGetValue(key, out prefab) || prefab == null)
        {
            prefab = Resources.Load<T>(path);
            _prefabs[key] = prefab;
        }
        return prefab as T;
    }

    /// <summary>
    /// A recycled object of path, or a new instance of its prefab, active under parent.
    /// </summary>
    public static GameObject GetGameObject(string path, GameObject parent = null)
    {
        GameObject prefab = GetPrefab<GameObject>(path);
        GameObject go = TakeFree(_free, path);
        if (go != null)
        {
            Place(go.transform, prefab.transform, parent);
            go.SetActive(true);
            return go;
        }
        go = parent != null ? Object.Instantiate(prefab, parent.transform) : Object.Instantiate(prefab);
        _paths[go.GetInstanceID()] = path;
        return go;
    }

    /// <summary>
    /// Hides go for reuse; an object this pool did not make is destroyed.
    /// </summary>
    public static void RecycleGameObject(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        string path;
        if (!_paths.TryGetValue(go.GetInstanceID(), out path))
        {
            Object.Destroy(go);
            return;
        }
        List<GameObject> list;
        if (!_free.TryGetValue(path, out list))
        {
            list = new List<GameObject>();
            _free[path] = list;
        }
        if (!list.Contains(go))
        {
            go.SetActive(false);
            list.Add(go);
        }
    }

    /// <summary>
    /// Destroys the recycled objects and forgets everything pooled and loaded.
    /// </summary>
    public static void ClearPool()
    {
        foreach (List<GameObject> list in _free.Values)
        {
            foreach (GameObject go in list)
            {
                if (go != null)
                {
                    Object.Destroy(go);
                }
            }
        }
        _free.Clear();
        _paths.Clear();
        _prefabs.Clear();
    }

    /// <summary>
    /// Takes a live recycled item of path out of free, or gives null.
    /// </summary>
    internal static T TakeFree<T>(Dictionary<string, List<T>> free, string path) where T : Object
    {
        List<T> list;
        if (free.TryGetValue(path, out list))
        {
            while (list.Count > 0)
            {
                T item = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
                if (item != null)
                {
                    return item;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Puts a reused object under parent as a new instance of prefab would be.
    /// </summary>
    internal static void Place(Transform t, Transform prefab, GameObject parent)
    {
        t.SetParent(parent != null ? parent.transform : null, false);
        t.localPosition = prefab.localPosition;
        t.localRotation = prefab.localRotation;
        t.localScale = prefab.localScale;
    }
}
