/// <summary>
/// A received UDP message as queued for UdpMessageCenter. eventNumber is the datagram's sequence
/// number.
/// </summary>
public class Event_UdpMessageData
{
    public UdpProtocolCommand eventType;
    public byte[] eventData;
    public uint eventNumber;
}
