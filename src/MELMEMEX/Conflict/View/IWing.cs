using UnityEngine;

namespace MELMEMEX.Conflict.View
{
    /// <summary>
    /// Moves a synced player in the air, while falling with the parachute.
    /// </summary>
    public interface IWing
    {
        void DoFly(Vector3 originPos, Vector3 horMoveEuler, float horMoveSpeed, float verMoveSpeed);
    }
}
