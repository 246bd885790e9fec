using UnityEngine;

namespace EldaTec
{
    public static class UITools
    {
        /// <summary>
        /// Instantiates prefab under parent with a reset local transform, on the parent's layer.
        /// </summary>
        public static GameObject AddChild(GameObject parent, GameObject prefab)
        {
            GameObject go = Object.Instantiate(prefab, parent.transform);
            Transform t = go.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
            return go;
        }
    }
}
