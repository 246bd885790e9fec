using UnityEngine;

namespace MELMEMEX.Conflict.Model
{
    /// <summary>客户端定义</summary>
    public class ClientDefine
    {
        /// <summary>帧同步频率</summary>
        public static int baseSendRate = 10;
        /// <summary>发送视野的时间略大些</summary>
        public static float viewSendInterval = 2.0f;

        /// <summary>最小角度偏差</summary>
        public static float minAngleOffset = 1f;
    }
}
