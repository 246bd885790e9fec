/// <summary>
/// A received TCP message as queued for MessageCenter: the command and the protobuf payload.
/// </summary>
public class Event_NetMessageData
{
    public ProtocolCommand _eventType;
    public byte[] _eventData;
}
