using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Components of type T pooled by prefab path, one pool per T: a recycled one is hidden and handed out again by
/// the next request for its path.
/// </summary>
public class ObjectPool<T> where T : Component
{
    private static readonly ObjectPool<T> _instance = new ObjectPool<T>();

    private Dictionary<string, List<T>> _free = new Dictionary<string, List<T>>();
    private Dictionary<int, string> _paths = new Dictionary<int, string>();

    public static ObjectPool<T> Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// A recycled T of path, or a new instance of its prefab, active under parent.
    /// </summary>
    public T GetGameObject(string path, GameObject parent)
    {
        T prefab = ObjectPool.GetPrefab<T>(path);
        T t = ObjectPool.TakeFree(_free, path);
        if (t != null)
        {
            ObjectPool.Place(t.transform, prefab.transform, parent);
            t.gameObject.SetActive(true);
            return t;
        }
        t = parent != null ? Object.Instantiate(prefab, parent.transform) : Object.Instantiate(prefab);
        _paths[t.gameObject.GetInstanceID()] = path;
        return t;
    }

    /// <summary>
    /// Hides t for reuse; one this pool did not make is destroyed.
    /// </summary>
    public void RecycleGameObject(T t)
    {
        if (t == null)
        {
            return;
        }
        string path;
        if (!_paths.TryGetValue(t.gameObject.GetInstanceID(), out path))
        {
            Object.Destroy(t.gameObject);
            return;
        }
        List<T> list;
        if (!_free.TryGetValue(path, out list))
        {
            list = new List<T>();
            _free[path] = list;
        }
        if (!list.Contains(t))
        {
            t.gameObject.SetActive(false);
            list.Add(t);
        }
    }

    /// <summary>
    /// Destroys the recycled objects and forgets everything pooled.
    /// </summary>
    public void ClearPool()
    {
        foreach (List<T> list in _free.Values)
        {
            foreach (T t in list)
            {
                if (t != null)
                {
                    Object.Destroy(t.gameObject);
                }
            }
        }
        _free.Clear();
        _paths.Clear();
    }
}
