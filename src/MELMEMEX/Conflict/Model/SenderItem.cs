using UnityEngine;

namespace MELMEMEX.Conflict.Model
{
    /// <summary>
    /// One player whose state SenderProxy sends.
    /// </summary>
    public class SenderItem
    {
        public Transform senderTF;
        public Role role;
    }
}
