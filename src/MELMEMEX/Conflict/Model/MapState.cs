namespace MELMEMEX.Conflict.Model
{
    /// <summary>
    /// Where the local player is in a match, from entering the room to the end.
    /// </summary>
    public enum MapState
    {
        None,
        Enter,
        Load,
        Ready,
        Fight,
        FightEnd,
        Finish,
    }
}
