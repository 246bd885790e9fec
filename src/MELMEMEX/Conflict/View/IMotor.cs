using UnityEngine;

namespace MELMEMEX.Conflict.View
{
    /// <summary>
    /// Moves a synced player on the ground: position and move direction, facing, and animation
    /// action.
    /// </summary>
    public interface IMotor
    {
        void DoMove(Vector3 originPos, Vector3 moveEuler, float moveSpeed);
        void DoRotate(Vector3 euler);
        void DoAction(int action);
    }
}
