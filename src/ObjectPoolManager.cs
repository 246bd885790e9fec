/*
 * Warms up object pools after a map has loaded, so that later spawns can reuse instances that
 * already exist, and Clear empties those pools again. PreloadOnMapLoaded reads a count for each
 * asset from the current preload list. It passes each Resources path and count to a helper, with
 * MapItemCacheManager's GameObject as the parent. The helpers take that many instances from the
 * untyped ObjectPool or the component-typed ObjectPool<T>, then recycle them all. Folder variants
 * first expand a folder into Resources paths through GetPrefabFromFolder, which scans the disk,
 * and sprite folders are only requested through GetPrefab, not instantiated.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPoolManager : Singleton<ObjectPoolManager>
{
    public int defaultCount = 10;
    public void Clear()
    {
        // The untyped ObjectPool holds the plain GameObjects from PreLoadObject and
        // PreLoadObjects. Each closed ObjectPool<T> has its own static Instance, so every
        // component type that is pooled needs its own ClearPool call.
        ObjectPool.ClearPool();
        ObjectPool<UISkillButton>.Instance.ClearPool();
        ObjectPool<UIRoomItem>.Instance.ClearPool();

        ///子弹池移到这边记录
        ObjectPool<Bullet>.Instance.ClearPool();
        // ObjectPool<ParabolaBullet> and ObjectPool<Bullet> are distinct types with separate
        // storage, so both must be cleared.
        ObjectPool<ParabolaBullet>.Instance.ClearPool();
    }
    /// <summary>
    /// Holds no work; all preloading happens in PreloadOnMapLoaded.
    /// </summary>
    public void PreloadOnMapLoading()
    {

    }

    public void PreloadOnMapLoaded()
    {
        // Passed as the parent for every instance created in this method.
        GameObject container = MapItemCacheManager.Instance.gameObject;
        // Each count is looked up in CurPreloadList by the asset's name and cast to int. A count
        // of 0 or less makes the helper's loop skip, so that asset is not preloaded.
        PreLoadObject("Prefabs/Items/Map/Die_box", (int)DataManager.Instance.CurPreloadList.getPreloadData("Die_box"), container);
        PreLoadObject("Prefabs/Items/Map/CJ_zhenguan", (int)DataManager.Instance.CurPreloadList.getPreloadData("CJ_zhenguan"), container);
        PreLoadObject("Prefabs/Items/Map/CJ_atk_arrow_model_map", (int)DataManager.Instance.CurPreloadList.getPreloadData("CJ_atk_arrow_model_map"),container);
        PreLoadObject("Prefabs/Items/Map/CJ_Chongfengqiang", (int)DataManager.Instance.CurPreloadList.getPreloadData("CJ_Chongfengqiang"), container);
        PreLoadObject("Prefabs/Items/Map/CJ_Coldgun", (int)DataManager.Instance.CurPreloadList.getPreloadData("CJ_Coldgun"), container);
        PreLoadObject("Prefabs/Items/Map/CJ_Huojiantong", (int)DataManager.Instance.CurPreloadList.getPreloadData("CJ_Huojiantong"), container);
        PreLoadObject("Prefabs/Items/Map/CJ_Jujiqiang", (int)DataManager.Instance.CurPreloadList.getPreloadData("CJ_Jujiqiang"), container);
        PreLoadObject("Prefabs/Items/Map/CJ_m_fangdanyi001", (int)DataManager.Instance.CurPreloadList.getPreloadData("CJ_m_fangdanyi001"), container);
        PreLoadObject("Prefabs/Items/Map/CJ_m_fangdanyi002", (int)DataManager.Instance.CurPreloadList.getPreloadData("CJ_m_fangdanyi002"), container);
        PreLoadObject("Prefabs/Items/Map/CJ_m_fangdanyi003", (int)DataManager.Instance.CurPreloadList.getPreloadData("CJ_m_fangdanyi003"), container);
        PreLoadObject("Prefabs/Items/Map/CJ_Sandanqiang", (int)DataManager.Instance.CurPreloadList.getPreloadData("CJ_Sandanqiang"), container);
        PreLoadObject("Prefabs/Items/Map/CJ_Shoulei", (int)DataManager.Instance.CurPreloadList.getPreloadData("CJ_Shoulei"), container);
        PreLoadObject("Prefabs/Items/Map/CJ_SQ__001", (int)DataManager.Instance.CurPreloadList.getPreloadData("CJ_SQ__001"), container);
        PreLoadObject("Prefabs/Items/Map/CJ_Zibuqiang", (int)DataManager.Instance.CurPreloadList.getPreloadData("CJ_Zibuqiang"), container);

        // Folder entries preload every prefab found under the folder and its subfolders, each
        // count times. For example, a count of 3 on a folder holding 4 prefabs creates 12
        // instances.
        PreLoadObjects("Prefabs/Effect/Weapon_Gun", (int)DataManager.Instance.CurPreloadList.getPreloadData("Weapon_Gun"), container);
        PreLoadObjects("Prefabs/Effect/Buffer", (int)DataManager.Instance.CurPreloadList.getPreloadData("Buffer"), container);
        PreLoadObjects("Prefabs/Effect/Commen_Hit", (int)DataManager.Instance.CurPreloadList.getPreloadData("Commen_Hit"), container);
        PreLoadObjects("Prefabs/Effect/common_grenade", (int)DataManager.Instance.CurPreloadList.getPreloadData("common_grenade"), container);
        PreLoadObjects("Prefabs/Icon", (int)DataManager.Instance.CurPreloadList.getPreloadData("Icon"), container);
        PreLoadObjects("Prefabs/Items", (int)DataManager.Instance.CurPreloadList.getPreloadData("Items"), container);
        PreLoadObjects("Prefabs/Items/Women", (int)DataManager.Instance.CurPreloadList.getPreloadData("Women"), container);
        // Typed calls go through ObjectPool<T>, whose GetGameObject returns the T component of the
        // instance; these are the pools that Clear empties by type.
        PreLoadObject<UISkillButton>("Prefabs/UISkillButton", (int)DataManager.Instance.CurPreloadList.getPreloadData("prefab_skill_button"), container);
        PreLoadObject<Bullet>("Prefabs/Bullet/Fist", (int)DataManager.Instance.CurPreloadList.getPreloadData("prefab_fist"), container);
        PreLoadObject<Bullet>("Prefabs/Effect/Weapon_Gun/Weapon_Gun_shouqiang_bullet", (int)DataManager.Instance.CurPreloadList.getPreloadData("Weapon_Gun_shouqiang_bullet"), container);
        PreLoadObject<Bullet>("Prefabs/Effect/Weapon_Gun/Weapon_Gun_buqiang_bullet", (int)DataManager.Instance.CurPreloadList.getPreloadData("Weapon_Gun_buqiang_bullet"), container);
        PreLoadObject<Bullet>("Prefabs/Effect/Weapon_Gun/Weapon_Gun_chongfengqiang_bullet", (int)DataManager.Instance.CurPreloadList.getPreloadData("Weapon_Gun_chongfengqiang_bullet"), container);
        PreLoadObject<Bullet>("Prefabs/Effect/Weapon_Gun/eapon_Gun_SniperRifle_zidan", (int)DataManager.Instance.CurPreloadList.getPreloadData("eapon_Gun_SniperRifle_zidan"), container);
        PreLoadObject<Bullet>("Prefabs/Effect/Weapon_Gun/Weapon_Gun_RocketLauncher_zidan", (int)DataManager.Instance.CurPreloadList.getPreloadData("Weapon_Gun_RocketLauncher_zidan"), container);
        PreLoadObject<Bullet>("Prefabs/Effect/Weapon_Gun/Weapon_Arrow_bullet", (int)DataManager.Instance.CurPreloadList.getPreloadData("Weapon_Arrow_bullet"), container);
        PreLoadObject<Bullet>("Prefabs/Effect/Weapon_Gun/Weapon_Gun_bingqiang", (int)DataManager.Instance.CurPreloadList.getPreloadData("Weapon_Gun_bingqiang"), container);
        PreLoadObject<ParabolaBullet>("Prefabs/Bullet/ParabolaBullet", (int)DataManager.Instance.CurPreloadList.getPreloadData("prefab_parabola_bullet"), container);

        // Sprites are requested once each through GetPrefab and never instantiated. The *.png
        // pattern replaces the default *.prefab, so the scan keeps only PNG files.
        PreLoadPrefabs<Sprite>("UI/ugui/Ping", 1, "*.png");
        PreLoadPrefabs<Sprite>("UI/ugui/SkillIcon", 1, "*.png");

    }

    /// <summary>
    /// 预加载文件下物体
    /// </summary>
    /// <param name="folderPath"></param>
    /// <param name="count"></param>
    /// <param name="parent"></param>
    private void PreLoadObjects(string folderPath,int count, GameObject parent = null)
    {
        // A null result means the folder is not on disk, and the method returns with nothing
        // preloaded.
        string[] names = GetPrefabFromFolder(folderPath);
        if (names == null)
        {
            return;
        }
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < names.Length; i++)
        {
            // One list is reused across names; clearing it stops the previous name's objects from
            // being recycled a second time.
            list.Clear();
            // All count instances are taken before any is recycled. Recycling each one at once
            // could let the next request hand back that same object, leaving fewer than count
            // instances in the pool.
            for (int j = 0; j < count; j++)
            {
                GameObject go = null;
                if (parent == null)
                {
                    go = ObjectPool.GetGameObject(names[i], null);
                }
                else
                {
                    go = ObjectPool.GetGameObject(names[i], parent);
                }
                list.Add(go);                            
            }
            for (int j = 0; j < list.Count; j++)
            {
                ObjectPool.RecycleGameObject(list[j]);
            }
        }
    }

    /// <summary>
    /// 预加载物体
    /// </summary>
    /// <param name="name"></param>
    /// <param name="count"></param>
    /// <param name="parent"></param>
    private void PreLoadObject(string name, int count, GameObject parent = null)
    {
        List<GameObject> list = new List<GameObject>();

        // Same order as the folder version: take all count instances first, then recycle them, so
        // the pool ends up holding count separate objects.
        for (int j = 0; j < count; j++)
        {
            GameObject go = null;
            if (parent == null)
            {
                go = ObjectPool.GetGameObject(name, null);
            }
            else
            {
                go = ObjectPool.GetGameObject(name, parent);
            }
            list.Add(go);
        }
        for (int j = 0; j < list.Count; j++)
        {
            ObjectPool.RecycleGameObject(list[j]);
        }
    }

    /// <summary>
    /// 预加载文件下物体
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="folderPath"></param>
    /// <param name="count"></param>
    private void PreLoadObjects<T>(string folderPath,int count, GameObject parent = null) where T : UnityEngine.Component
    {
        string[] names = GetPrefabFromFolder(folderPath);
        if (names == null)
        {
            return;
        }
        List<T> list = new List<T>();
        for (int i = 0; i < names.Length; i++)
        {
            // Same flow as the untyped folder version, but through ObjectPool<T>, so recycled
            // instances land in the typed pool and are cleared by its ClearPool.
            list.Clear();
            for (int j = 0; j < count; j++)
            {
                T t = null;
                if (parent == null)
                {
                    t = ObjectPool<T>.Instance.GetGameObject(names[i], null);
                }
                else
                {
                    t = ObjectPool<T>.Instance.GetGameObject(names[i], parent);
                }
                list.Add(t);
            }
            for (int j = 0; j < list.Count; j++)
            {
                ObjectPool<T>.Instance.RecycleGameObject(list[j]);
            }
            
        }
    }

    /// <summary>
    /// 预加载早面的物体
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="name"></param>
    /// <param name="count"></param>
    private void PreLoadObject<T>(string name,int count, GameObject parent = null) where T : UnityEngine.Component
    {
        List<T> list = new List<T>();

        // With count 0 the list stays empty and nothing is requested or recycled.
        for (int j = 0; j < count; j++)
        {
            T t = null;
            if (parent == null)
            {
                t = ObjectPool<T>.Instance.GetGameObject(name, null);
            }
            else
            {
                t = ObjectPool<T>.Instance.GetGameObject(name, parent);
            }
            list.Add(t);
        }
        for (int j = 0; j < list.Count; j++)
        {
            ObjectPool<T>.Instance.RecycleGameObject(list[j]);
        }
    }

    /// <summary>
    /// 预加载该文件夹下，所有某类型资源（只能是不需要实例化的资源，比如：图片，音频等等等等）
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="folderPath"></param>
    /// <param name="count"></param>
    /// <param name="searchPattern"></param>
    private void PreLoadPrefabs<T>(string folderPath,int count, string  searchPattern = "*") where T : UnityEngine.Object
    {
        // Unlike the other folder helpers, this one passes its search pattern through, so only
        // files matching it become names.
        string[] names = GetPrefabFromFolder(folderPath, searchPattern);
        if (names == null)
        {
            return;
        }
        for (int i = 0; i < names.Length; i++)
        {
            // With count above 1 the same asset is requested repeatedly; both calls in this class
            // pass 1.
            for (int j = 0; j < count; j++)
            {
                ObjectPool.GetPrefab<T>(names[i]);
            }
        }
    }

    /// <summary>
    /// 获取该文件夹下所有的资源
    /// </summary>
    /// <param name="folderPath"></param>
    /// <param name="searchPattern"></param>
    /// <returns></returns>
    private string[] GetPrefabFromFolder(string folderPath,string  searchPattern = "*.prefab")
    {
        List<string> list = new List<string>();
        // The path is relative to the current working directory. If no such folder exists there,
        // the check below returns null and callers skip silently.
        string rootPath = "Assets/Resources/" + folderPath   + "/" ;
        if (!System.IO.Directory.Exists(rootPath))
        {
            return null;
        }
        System.IO.DirectoryInfo info = new System.IO.DirectoryInfo(rootPath);
        // AllDirectories also collects files from subfolders, whose path below the folder is kept.
        System.IO.FileInfo[] fileInfo = info.GetFiles(searchPattern, System.IO.SearchOption.AllDirectories);
        for (int i = 0; i < fileInfo.Length; i++)
        {
            // Everything from the first dot onward is dropped to form a Resources-style path. For
            // example, "Prefabs/Icon" with "hp.prefab" gives "Prefabs/Icon/hp", "a.b.prefab"
            // gives "Prefabs/Icon/a", and "Map/box.prefab" gives "Prefabs/Icon/Map/box".
            string subFolder = fileInfo[i].DirectoryName.Substring(info.FullName.TrimEnd('/', '\\').Length).Replace('\\', '/');
            string itemPath = folderPath + subFolder + "/" + fileInfo[i].Name.Split('.')[0];
            list.Add(itemPath);
        }
        // An existing folder with no matching files gives an empty array rather than null, so
        // callers simply loop zero times.
        return list.ToArray();
    }
}
