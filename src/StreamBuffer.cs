/*
 * Builds or reads a binary message body. The parameterless constructor sets up writing only and
 * the byte-array constructor reading only, so a read call on a writing buffer, or a write call on
 * a reading one, meets a null reader or writer. Ints, shorts and longs travel big-endian.
 */
using System;
using System.Net;
using System.IO;
using System.Text;

public class StreamBuffer
{
	private MemoryStream mStream;
	private BinaryWriter bWriter;
	private BinaryReader bReader;
	
	public StreamBuffer()
	{

        mStream = new MemoryStream();
        bWriter = new BinaryWriter(mStream);
	}
	
	public StreamBuffer(byte[] _data)
	{
		mStream = new MemoryStream(_data);
		bReader = new BinaryReader(mStream);
	}
	
	public void WriteByte( byte _value)
	{
		bWriter.Write(_value);
	}

    public void WriteBytes(byte[] _value)
    {
        // Writes a 2-byte length, then the bytes in reverse order; Array.Reverse reverses the
        // caller's array itself. Lengths over 32767 wrap in the short cast.
        WriteShort((short)_value.Length);
        Array.Reverse(_value);
        bWriter.Write(_value);
    }

	public void WriteInt(int _value)
	{
		// NetworkToHostOrder swaps bytes the same way in both directions, so here it serves to put
		// the value in network order.
		int v = IPAddress.NetworkToHostOrder(_value);
		bWriter.Write(v);
	}
	
	public void WriteShort(short _value)
	{
		short v = IPAddress.NetworkToHostOrder(_value);
		bWriter.Write(v);
	}
	
	public void WriteLong(Int64 _value)
	{
		Int64 v = IPAddress.NetworkToHostOrder(_value);
		bWriter.Write(v);
	}
	
	public void WriteBool(bool _value)
	{
		bWriter.Write(_value);
	}
	
	public void WriteUTFString(string _value)
	{
		WriteBytes(System.Text.Encoding.UTF8.GetBytes(_value));
	}
	
	public byte ReadByte()
	{
		return bReader.ReadByte();
	}

    public byte[] ReadBytes()
    {
        short _length = ReadShort();
        byte[] _tmpBytes= bReader.ReadBytes(_length);
        // Undoes the reversal done by WriteBytes.
        Array.Reverse(_tmpBytes);
        return _tmpBytes;
    }

	public int ReadInt()
	{
		int v =IPAddress.NetworkToHostOrder(bReader.ReadInt32())  ;
		return v;
	}
	
	public short ReadShort()
	{
		short v =IPAddress.NetworkToHostOrder(bReader.ReadInt16()) ;
		return v;
	}
	
	public Int64 ReadLong()
	{
		Int64 v =IPAddress.NetworkToHostOrder(bReader.ReadInt64());
		return v;
	}
	
	public string ReadUTFString()
	{
		byte[] data = ReadBytes();
		return System.Text.Encoding.UTF8.GetString(data);
	}
	
	public byte[] ToArray()
	{
		mStream.Flush();
	    return mStream.ToArray();
	}
	
	public void Close()
	{
		if(mStream != null)
		{
			mStream.Close();
			mStream = null;
		}
		if(bWriter != null)
		{
			bWriter.Close();
			bWriter = null;
		}
		if(bReader != null)
		{
			bReader.Close();
			bReader= null;
		}
	}
}
