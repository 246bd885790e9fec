// Stand-in of NGUI's NGUITools: AddChild instantiates a prefab under a parent.
using UnityEngine;

public static class NGUITools
{
    // A copy of prefab under parent, at its local origin with no rotation and unit scale.
    public static GameObject AddChild(this GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.SetParent(parent.transform);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }
}
