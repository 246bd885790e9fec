/*
 * Protobuf message for one chat line: the channel as required varint field 1 and the text as
 * required string field 2, with the same extension slot as the other messages.
 */
using System;
using ProtoBuf;

// Send a chat line
namespace ProtoCode
{
  // Client -> server
  [Serializable, ProtoContract(Name = @"C2SChat")]
  public partial class C2SChat : IExtensible
  {
    /// <summary>
    /// An E_CHAT_CHANNEL value.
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
    /// DataFormat.Default for a string means UTF-8 bytes with a length prefix.
    /// </summary>
    [ProtoMember(2, IsRequired = true, Name = @"str", DataFormat = DataFormat.Default)]
    public string str
    {
      get { return _str; }
      set { _str = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
