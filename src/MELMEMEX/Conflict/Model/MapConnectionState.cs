namespace MELMEMEX.Conflict.Model
{
    /// <summary>
    /// Map link state reported to the lobby server, the connectionFlag of C2SMapConnection.
    /// </summary>
    public enum MapConnectionState
    {
        Connected = 1,
        Disconnected = 2,
        ReconnectSuccess = 3,
        ReconnectFailure = 4,
    }
}
