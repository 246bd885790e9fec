using UnityEngine;

namespace EvroLio
{
    /// <summary>
    /// Loads an asset by its path under Resources.
    /// </summary>
    public static class ResourceLoader
    {
        public static Object Load(string path)
        {
            return Resources.Load(path);
        }
    }
}
