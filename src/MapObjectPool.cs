using UnityEngine;

/// <summary>
/// Map object pool.地图上的物体池
/// </summary>
public class MapObjectPool : Singleton<MapObjectPool>
{
	

}
