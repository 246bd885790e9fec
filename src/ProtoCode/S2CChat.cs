/*
 * A chat line sent by the server: a channel number, the text, the receiver's role id and the
 * sender's PlayerData as a nested message. All four members are required, on tags 1 to 4.
 */
using System;
using ProtoBuf;

// Chat line
namespace ProtoCode
{
  // Server -> client
  [Serializable, ProtoContract(Name = @"S2CChat")]
  public partial class S2CChat : IExtensible
  {
    /// <summary>
    /// 2 is friend chat; any other channel is world chat.
    /// </summary>
    private int _channel;
    [ProtoMember(1, IsRequired = true, Name = @"channel", DataFormat = DataFormat.TwosComplement)]
    public int channel
    {
      get { return _channel; }
      set { _channel = value; }
    }
    private string _str;
    /// <summary>
    /// The text is UTF-8 of any length, prefixed on the wire by its byte count.
    /// </summary>
    [ProtoMember(2, IsRequired = true, Name = @"str", DataFormat = DataFormat.Default)]
    public string str
    {
      get { return _str; }
      set { _str = value; }
    }
    /// <summary>
    /// roleID of the receiver.
    /// </summary>
    private int _toId;
    [ProtoMember(3, IsRequired = true, Name = @"toId", DataFormat = DataFormat.TwosComplement)]
    public int toId
    {
      get { return _toId; }
      set { _toId = value; }
    }
    /// <summary>
    /// The sender.
    /// </summary>
    private PlayerData _data;
    /// <summary>
    /// The sender travels as a length-prefixed nested PlayerData on tag 4, so PlayerData's own
    /// field layout must match between client and server for this message to decode.
    /// </summary>
    [ProtoMember(4, IsRequired = true, Name = @"data", DataFormat = DataFormat.Default)]
    public PlayerData data
    {
      get { return _data; }
      set { _data = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
