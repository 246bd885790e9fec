using System;

namespace MELMEMEX.Conflict.Model
{
    /// <summary>
    /// State of the current match link. Each screen sets disconnectHandler to its own reaction to
    /// losing the map link; MapStateManager sets isDisconnected and calls it.
    /// </summary>
    [Serializable]
    public class MapStateItem
    {
        public MapState state = MapState.None;
        public bool isDisconnected;
        public Action disconnectHandler;
    }
}
