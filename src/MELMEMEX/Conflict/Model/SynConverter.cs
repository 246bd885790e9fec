/*
 * Converts between Unity vectors, quaternions and angles and the protocol types used in sync
 * messages. Positions are scaled by MapDefine.mapRatio into integers, either as separate x and z
 * fields or packed into one int with x in the high 16 bits and z in the low 16. The other
 * conversions copy fields one to one or keep only the yaw. DistanceDiff tests whether two
 * positions lie within a tolerance.
 */
using UnityEngine;
using ProtoCode;

namespace MELMEMEX.Conflict.Model {
    /// <summary>
    /// 同步数据的转换器
    /// </summary>
    public static class SynConverter {
        /// <summary>浮点转整数</summary>
        public static int FloatToInt(float value, int places) {
            //places表示小数点右移的位数
            return (int)(value * Mathf.Pow(10, places));
        }
        /// <summary>整数转浮点</summary>
        public static float IntToFloat(int value, int places) {
            //places表示小数点左移的位数
            return (float)value / Mathf.Pow(10, places);
        }

        /// <summary>浮点转uint</summary>
        public static uint FloatToUInt(float f) {
            // Multiplies by mapRatio and truncates toward zero, so with ratio 100, 12.5 becomes
            // 1250; UIntToFloat divides it back.
            return (uint)(f * MapDefine.mapRatio);
        }
        /// <summary>uint转浮点</summary>
        public static float UIntToFloat(uint i) {
            return i / MapDefine.mapRatio;
        }
        /// <summary>浮点转ushort</summary>
        public static int FloatToUInt16(float f) {
            return (int)(f * MapDefine.mapRatio);
        }
        /// <summary>ushort转浮点</summary>
        public static float UInt16ToFloat(int i) {
            return i / MapDefine.mapRatio;
        }
        ///<summary>整数转向量</summary>
        public static Vector3 IntToV3(this int i, float y = 15) {
            // Reads the high 16 bits as x and the low 16 as z, both unsigned, and supplies y
            // because the packed form has none. 81924025 unpacks to (12.5, 15, 40.25).
            int t1 = i >> 16 & 0xFFFF;
            int t2 = i & 0xFFFF;
            float xx = UInt16ToFloat(t1);
            float zz = UInt16ToFloat(t2);
            return new Vector3(xx, y, zz);
        }
        ///<summary>向量转位置</summary>
        public static int V3ToInt(this Vector3 v3) {
            // With mapRatio 100, (12.5, y, 40.25) gives x1 1250 and z1 4025, packed as 1250 ×
            // 65536 + 4025 = 81924025. Each axis keeps only 16 bits, so with ratio 100 only values
            // from 0 to 655.35 survive the round trip through IntToV3, and then only to 0.01.
            int x1 = FloatToUInt16(v3.x);
            int z1 = FloatToUInt16(v3.z);
            return x1 << 16 | (z1 & 0xffff);
        }
        /// <summary>Vector3New转Vector3</summary>
        public static Vector3 V3NewToV3(this Vector3New v3New) {
            return new Vector3(v3New.x, v3New.y, v3New.z);
        }
        /// <summary>Vector3转Vector3New</summary>
        public static Vector3New V3ToV3New(this Vector3 v3) {
            return new Vector3New() {
                x = v3.x,
                y = v3.y,
                z = v3.z
            };
        }
        /// <summary>Vector3XZ转Vector3</summary>
        public static Vector3 V3XZToV3(this Vector3XZ v3XZ, float y = 15) {
            // Without a height the point takes 15, hidePosition.y, as IntToV3 does.
            return new Vector3(
                UIntToFloat(v3XZ.x),
                y,
                UIntToFloat(v3XZ.z)
            );
        }
        /// <summary>Vector3转Vector3XZ</summary>
        public static Vector3XZ V3ToV3XZ(this Vector3 v3) {
            // Scales and truncates each axis as V3ToInt does, but stores them in separate fields,
            // so the 16-bit limit does not apply.
            return new Vector3XZ() {
                x = FloatToUInt(v3.x),
                z = FloatToUInt(v3.z)
            };
        }
        ///<summary>四元数转四元数</summary>
        public static Quaternion QuaterNewToQuater(this QuaternionNew quaterNew) {
            return new Quaternion(quaterNew.x, quaterNew.y, quaterNew.z, quaterNew.w);
        }
        ///<summary>四元数转四元数</summary>
        public static QuaternionNew QuaterToQuaterNew(this Quaternion quater) {
            return new QuaternionNew() {
                x = quater.x,
                y = quater.y,
                z = quater.z,
                w = quater.w
            };
        }
        /// <summary>EulerY转Euler</summary>
        public static Vector3 EulerYToEuler(this EulerY eulerY) {
            // Only the yaw is carried, so pitch and roll come back as 0.
            return new Vector3(0, eulerY.y, 0);
        }
        public static EulerY EulerToEulerY(this Vector3 euler) {
            return new EulerY() {
                y = euler.y
            };
        }
        public static Vector3 YToEuler(this float y) {
            return new Vector3(0, y, 0);
        }
        public static float EulerToY(this Vector3 euler) {
            // Drops x and z; the rotation and start-move sends in SenderProxy use this to transmit
            // yaw alone.
            return euler.y;
        }
        /// <summary>距离偏差</summary>
        public static bool DistanceDiff(this Vector3 pos1, Vector3 pos2, float offset) {
            // Compares the squared length with offset squared to avoid a square root. With offset
            // 2, points 1.5 apart give true, points 2.5 apart give false, and exactly 2 counts as
            // within.
            return (pos1 - pos2).sqrMagnitude <= offset * offset;
        }
    }
}
