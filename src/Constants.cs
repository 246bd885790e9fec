/// <summary>
/// TCP frame header: the frame length as a big-endian int (header included), then the command as a
/// big-endian short, followed by the protobuf payload.
/// </summary>
public class Constants
{
    public static int HEAD_DATA_LEN = 4;    // frame length.
    public static int HEAD_TYPE_LEN = 2;    // command.
    public static int HEAD_LEN = 6;
}
