/*
 * Value snapshot of one role's speed percentage, action, Euler angles and position. Its == and !=
 * compare all four fields, so a caller can tell whether any of them differs between two snapshots.
 */
using UnityEngine;
using ProtoCode;

namespace MELMEMEX.Conflict.Model {
    /// <summary>PlayerStatus</summary>
    public struct PlayerStatus {
        public float speedPercent;
        public EnumRoleAction action;
        public Vector3 euler;
        public Vector3 position;

        /// <summary>
        /// The flag is never read; any argument gives speed 0, IDLE, and zero Euler angles and
        /// position.
        /// </summary>
        public PlayerStatus(bool isDefault) {
            speedPercent = 0;
            action = EnumRoleAction.IDLE;
            euler = Vector3.zero;
            position = Vector3.zero;
        }

        /// <summary>
        /// Fields are checked in order and the first difference returns false. The Vector3 checks
        /// use Unity's operator, which treats nearly equal vectors as equal.
        /// </summary>
        public static bool operator == (PlayerStatus lhs, PlayerStatus rhs) {
            if (lhs.speedPercent != rhs.speedPercent) {
                return false;
            }
            if (lhs.action != rhs.action) {
                return false;
            }
            if (lhs.euler != rhs.euler) {
                return false;
            }
            if (lhs.position != rhs.position) {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Mirrors ==, returning true on the first field that differs.
        /// </summary>
        public static bool operator != (PlayerStatus lhs, PlayerStatus rhs) {
            if (lhs.speedPercent != rhs.speedPercent) {
                return true;
            }
            if (lhs.action != rhs.action) {
                return true;
            }
            if (lhs.euler != rhs.euler) {
                return true;
            }
            if (lhs.position != rhs.position) {
                return true;
            }
            return false;
        }
    }
}
