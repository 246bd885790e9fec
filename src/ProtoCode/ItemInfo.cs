/*
 * An owned item as listed inside other messages: its id string, a count and a type int, all
 * required on tags 1 to 3. A count of 0 is therefore still sent rather than omitted.
 */
using System;
using ProtoBuf;

// Owned item
namespace ProtoCode
{
  // Nested message (element of other messages)
  [Serializable, ProtoContract(Name = @"ItemInfo")]
  public partial class ItemInfo : IExtensible
  {
    private string _itemID;
    [ProtoMember(1, IsRequired = true, Name = @"itemID", DataFormat = DataFormat.Default)]
    public string itemID
    {
      get { return _itemID; }
      set { _itemID = value; }
    }
    private int _itemCount;
    [ProtoMember(2, IsRequired = true, Name = @"itemCount", DataFormat = DataFormat.TwosComplement)]
    public int itemCount
    {
      get { return _itemCount; }
      set { _itemCount = value; }
    }
    /// <summary>
    /// For heroes: 1 equipped, 0 owned but not in use.
    /// </summary>
    private int _itemType;
    /// <summary>
    /// Given the meaning noted above, the equipped hero in a list of these entries is the one whose
    /// itemType is 1. Owned heroes that are not in use carry 0.
    /// </summary>
    [ProtoMember(3, IsRequired = true, Name = @"itemType", DataFormat = DataFormat.TwosComplement)]
    public int itemType
    {
      get { return _itemType; }
      set { _itemType = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
