using UnityEngine;

namespace InJoy.AssetBundleSystem
{
    /// <summary>
    /// Base of scene objects that the asset bundle system keeps track of; no member is used.
    /// </summary>
    public class UnityEntity : MonoBehaviour
    {
    }
}
