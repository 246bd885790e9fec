/*
 * Keeps pools of muzzle-flash effects, one list per gun type, and a single flamethrower object,
 * all reachable through a static Instance that Awake assigns. Each getter scans its list and
 * returns the first entry whose GameObject is inactive, so an active entry counts as in use. When
 * every entry is active, the first one is deactivated and handed back again. An empty list makes
 * that fallback index out of range.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillCacheManager:MonoBehaviour
{
    /// <summary>
    /// Assigned only in Awake, so Instance is null before that point.
    /// </summary>
    private static SkillCacheManager _instance = null;
    /// <summary>
    /// The flamethrower has a single shared object and no pool.
    /// </summary>
    public GameObject flamethrowerMuzzle;
    //左轮枪
    public List<MuzzleEffect> handGunMuzzleCache = new List<MuzzleEffect>();
    //AK47
    public List<MuzzleEffect> akGunMuzzleCache = new List<MuzzleEffect>();
    //霰弹枪
    public List<MuzzleEffect> shotGunMuzzleCache = new List<MuzzleEffect>();
    //uzi枪
    public List<MuzzleEffect> uziMuzzleCache = new List<MuzzleEffect>();
    //狙击枪
    public List<MuzzleEffect> sniperMuzzleCache = new List<MuzzleEffect>();
    //火箭炮
    public List<MuzzleEffect> bazookaMuzzleCache = new List<MuzzleEffect>();


    public static SkillCacheManager Instance
    {
        get {
            if (_instance == null)
            {
                // Only logs; null is still returned to the caller.
                Debug.Log("[SkillCacheManager] _instance is null");
            }   
            return _instance;
        }
    }
    void Awake()
    {
        // If several instances wake, the last one to do so becomes Instance.
        _instance = this;
    }
    // Use this for initialization
    void Start () 
	{
		
	}


    public MuzzleEffect GetHandGunMuzzleEffect()
    {
        foreach (MuzzleEffect mef in handGunMuzzleCache)
        {
            // An inactive entry is treated as free.
            if (!mef.gameObject.activeSelf)
            {
                return mef;
            }
        }
       // When all are busy, the first entry is deactivated so that it is returned in the same
       // inactive state as a free one.
       handGunMuzzleCache[0].gameObject.SetActive(false);
      return handGunMuzzleCache[0];
    }
    public MuzzleEffect GetAKGunMuzzleEffect()
    {
        foreach (MuzzleEffect mef in akGunMuzzleCache)
        {
            if (!mef.gameObject.activeSelf)
            {
                return mef;
            }
        }
        // Same fallback as the hand gun pool: the first entry is reused.
        akGunMuzzleCache[0].gameObject.SetActive(false);
        return akGunMuzzleCache[0];
    }
    public MuzzleEffect GetShotGunMuzzleEffect()
    {
        foreach (MuzzleEffect mef in shotGunMuzzleCache)
        {
            if (!mef.gameObject.activeSelf)
            {
                return mef;
            }
        }
        // Same fallback: the first entry is reused.
        shotGunMuzzleCache[0].gameObject.SetActive(false);
        return shotGunMuzzleCache[0];
    }
    public MuzzleEffect GetUZIGunMuzzleEffect()
    {
        foreach (MuzzleEffect mef in uziMuzzleCache)
        {
            if (!mef.gameObject.activeSelf)
            {
                return mef;
            }
        }
        // Same fallback: the first entry is reused.
        uziMuzzleCache[0].gameObject.SetActive(false);
        return uziMuzzleCache[0];
    }
    public MuzzleEffect GetSniperGunMuzzleEffect()
    {
        foreach (MuzzleEffect mef in sniperMuzzleCache)
        {
            if (!mef.gameObject.activeSelf)
            {
                return mef;
            }
        }
        // Same fallback: the first entry is reused.
        sniperMuzzleCache[0].gameObject.SetActive(false);
        return sniperMuzzleCache[0];
    }
    public MuzzleEffect GetBazookaMuzzleEffect()
    {
        foreach (MuzzleEffect mef in bazookaMuzzleCache)
        {
            if (!mef.gameObject.activeSelf)
            {
                return mef;
            }
        }
        // Same fallback: the first entry is reused.
        bazookaMuzzleCache[0].gameObject.SetActive(false);
        return bazookaMuzzleCache[0];
    }
    public GameObject GetFlamethrowerMuzzleEffect()
    {
        // The same object is returned on every call, so callers share it.
        return flamethrowerMuzzle;
    }
    // Update is called once per frame
    void Update () 
	{
	}
}
