/*
 * Singleton that maps item ids to map model prefabs: handgun, rifle, shotgun and die_box each
 * return a stored prefab.
 */
using UnityEngine;

public class MapItemCacheManager : Singleton<MapItemCacheManager>
{
    public GameObject shotGunPrefab;
    public GameObject akPrefab;
    public GameObject handGunPrefab;
    public GameObject dieBoxPrefab;

    public GameObject GetMapItemPrefab(string itemID)
    {
        if (itemID == "handgun")
        {
            return handGunPrefab;
        }
        else if (itemID == "rifle")
        {
            return akPrefab;
        }
        else if (itemID == "shotgun")
        {
            return shotGunPrefab;
        }
        else if(itemID == "die_box")
        {
            return dieBoxPrefab;
        }
        // Any other id, including null, falls through to null.
        return null;
    }
}
