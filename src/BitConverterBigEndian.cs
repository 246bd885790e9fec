/// <summary>
/// Big-endian (network order) conversions for the frame headers, whatever the host's byte order.
/// </summary>
public class BitConverterBigEndian
{
    public static byte[] GetBytes(int value)
    {
        return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
    }

    public static byte[] GetBytes(short value)
    {
        return new byte[] { (byte)(value >> 8), (byte)value };
    }

    public static int ToInt32(byte[] value, int startIndex)
    {
        return (value[startIndex] << 24) | (value[startIndex + 1] << 16) | (value[startIndex + 2] << 8) | value[startIndex + 3];
    }

    public static short ToInt16(byte[] value, int startIndex)
    {
        return (short)((value[startIndex] << 8) | value[startIndex + 1]);
    }
}
