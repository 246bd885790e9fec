/*
 * Protobuf message asking another player to be a friend: required varint field 1 and string field
 * 2, plus the slot where protobuf-net keeps unknown fields.
 */
using System;
using ProtoBuf;

// Friend request
namespace ProtoCode
{
  // Client -> server
  [Serializable, ProtoContract(Name = @"C2SAddFriend")]
  public partial class C2SAddFriend : IExtensible
  {
    /// <summary>
    /// roleID of the player asked.
    /// </summary>
    private int _id;
    /// <summary>
    /// TwosComplement writes a plain varint, so a negative id would take ten bytes.
    /// </summary>
    [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    private string _str;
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
