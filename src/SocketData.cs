/// <summary>
/// One TCP frame: _buffLength is the whole frame (Constants.HEAD_LEN + _dataLength), _data the
/// protobuf payload.
/// </summary>
public class SocketData
{
    public int _buffLength;
    public int _dataLength;
    public ProtocolCommand _protocallType;
    public byte[] _data;
}
