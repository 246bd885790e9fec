/*
 * Pairs a string item id with an int count under required protobuf tags 1 and 2.
 */
using System;
using ProtoBuf;

// Updatekey.ItemChange: new count of an owned item
namespace ProtoCode
{
  // Nested message (element of other messages)
  [Serializable, ProtoContract(Name = @"UpdateVar3")]
  public partial class UpdateVar3 : IExtensible
  {
    private string _itemID;
    /// <summary>
    /// The id is sent as length-prefixed UTF-8.
    /// </summary>
    [ProtoMember(1, IsRequired = true, Name = @"itemID", DataFormat = DataFormat.Default)]
    public string itemID
    {
      get { return _itemID; }
      set { _itemID = value; }
    }
    private int _itemCount;
    /// <summary>
    /// itemCount is required, so a count of 0 is sent explicitly. For example, a count of 300
    /// encodes as the two varint bytes 0xAC 0x02.
    /// </summary>
    [ProtoMember(2, IsRequired = true, Name = @"itemCount", DataFormat = DataFormat.TwosComplement)]
    public int itemCount
    {
      get { return _itemCount; }
      set { _itemCount = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
