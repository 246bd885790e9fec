namespace Game_Proto
{
    /// <summary>
    /// The UDP commands that UdpDataBuff.IgnoreData may drop when they arrive out of order (a
    /// sequence number not above the last one accepted from that player). These are the per-frame
    /// state messages whose handlers call IgnoreData: a newer one replaces an older one. UdpDataBuff
    /// unboxes each value as a UdpProtocolCommand, so every member takes its twin's value.
    /// In namespace Game_Proto, which UdpDataBuff.cs imports.
    /// </summary>
    public enum IgnorableUdpProtocolCommand
    {
        protobuf_PlayerPos = (int)UdpProtocolCommand.protobuf_PlayerPos,
        protobuf_PlayerRotation = (int)UdpProtocolCommand.protobuf_PlayerRotation,
        protobuf_PlayerStartMove = (int)UdpProtocolCommand.protobuf_PlayerStartMove,
        protobuf_PlayerStopMove = (int)UdpProtocolCommand.protobuf_PlayerStopMove,
        protobuf_PlayerFly = (int)UdpProtocolCommand.protobuf_PlayerFly,
    }
}
