using System;

/// <summary>
/// Joins the bytes of a TCP stream back into frames. AddBuffer appends what one read returned;
/// GetData then yields the complete frames one by one, in order, and keeps a partial frame until
/// the rest of it arrives.
/// </summary>
public class DataBuffer
{
    private byte[] _buff;
    private int _curBuffPosition;   // bytes held.

    public DataBuffer(int minBuffLen)
    {
        _buff = new byte[minBuffLen];
    }

    public void AddBuffer(byte[] _data, int _dataLen)
    {
        // The buffer grows, at least doubling, when the held bytes and the new ones do not fit.
        if (_curBuffPosition + _dataLen > _buff.Length)
        {
            byte[] tmpBuff = new byte[Math.Max(_buff.Length * 2, _curBuffPosition + _dataLen)];
            Array.Copy(_buff, 0, tmpBuff, 0, _curBuffPosition);
            _buff = tmpBuff;
        }
        Array.Copy(_data, 0, _buff, _curBuffPosition, _dataLen);
        _curBuffPosition += _dataLen;
    }

    public bool GetData(out SocketData _tmpSocketData)
    {
        _tmpSocketData = null;
        if (_curBuffPosition < Constants.HEAD_LEN)
        {
            return false;
        }

        // The length field counts the header too, so the frame is complete once that many bytes
        // are held.
        int buffLength = BitConverterBigEndian.ToInt32(_buff, 0);
        if (_curBuffPosition < buffLength)
        {
            return false;
        }

        _tmpSocketData = new SocketData();
        _tmpSocketData._buffLength = buffLength;
        _tmpSocketData._dataLength = buffLength - Constants.HEAD_LEN;
        _tmpSocketData._protocallType = (ProtocolCommand)BitConverterBigEndian.ToInt16(_buff, Constants.HEAD_DATA_LEN);
        _tmpSocketData._data = new byte[_tmpSocketData._dataLength];
        Array.Copy(_buff, Constants.HEAD_LEN, _tmpSocketData._data, 0, _tmpSocketData._dataLength);

        // The bytes after the frame move to the front.
        _curBuffPosition -= buffLength;
        Array.Copy(_buff, buffLength, _buff, 0, _curBuffPosition);
        return true;
    }
}
