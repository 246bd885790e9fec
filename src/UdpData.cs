/// <summary>
/// One parsed UDP datagram (UdpDataBuff.GetData): the command, the sender's sequence number and
/// the protobuf payload.
/// </summary>
public class UdpData
{
    public UdpProtocolCommand protocolType;
    public uint sequenceNumber;
    public byte[] data;
}
