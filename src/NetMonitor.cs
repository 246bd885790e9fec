/// <summary>
/// Monitor of the map links. GameMain clears it together with the links' own buffers when a
/// match's links close. No code reads any figure from it, so it gathers none and ClearBuffer has
/// nothing to drop.
/// </summary>
public class NetMonitor : Singleton<NetMonitor>
{
    public void ClearBuffer()
    {
    }
}
