using UnityEngine;
using MELMEMEX.Conflict.View;

namespace MELMEMEX.Conflict.Model
{
    /// <summary>
    /// One player that ReceiverProxy moves from the server's messages, with its motor and wing
    /// (the same Role component).
    /// </summary>
    public class ReceiverItem
    {
        public Transform receiverTF;
        public Role role;
        public IMotor motor;
        public IWing wing;
    }
}
