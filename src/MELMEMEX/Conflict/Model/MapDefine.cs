using UnityEngine;

namespace MELMEMEX.Conflict.Model
{
    //地图信息
    /// 所有具体量不定的用静态,可定的用常量
    public class MapDefine
    {
        //地图比例
        public static float mapRatio = 100;
        //隐藏位置
        public static Vector3 hidePosition = new Vector3(-100, 15, -100);
        //视野范围
        public static float playerView = 40f;
    }
}
