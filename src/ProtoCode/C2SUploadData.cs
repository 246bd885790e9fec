/*
 * Uploads locally kept progress for a role: gold, a shop id, an item id string and a use type,
 * each a required member on tags 1 to 5.
 */
using System;
using ProtoBuf;

// Upload locally saved progress
namespace ProtoCode
{
  // Client -> server
  [Serializable, ProtoContract(Name = @"C2SUploadData")]
  public partial class C2SUploadData : IExtensible
  {
    private int _roleId;
    [ProtoMember(1, IsRequired = true, Name = @"roleId", DataFormat = DataFormat.TwosComplement)]
    public int roleId
    {
      get { return _roleId; }
      set { _roleId = value; }
    }
    private int _gold;
    /// <summary>
    /// gold is a 32-bit int, so it holds at most 2,147,483,647; a larger amount cannot be carried
    /// in this field.
    /// </summary>
    [ProtoMember(2, IsRequired = true, Name = @"gold", DataFormat = DataFormat.TwosComplement)]
    public int gold
    {
      get { return _gold; }
      set { _gold = value; }
    }
    private int _shopID;
    [ProtoMember(3, IsRequired = true, Name = @"shopID", DataFormat = DataFormat.TwosComplement)]
    public int shopID
    {
      get { return _shopID; }
      set { _shopID = value; }
    }
    private string _itemID;
    [ProtoMember(4, IsRequired = true, Name = @"itemID", DataFormat = DataFormat.Default)]
    public string itemID
    {
      get { return _itemID; }
      set { _itemID = value; }
    }
    private int _useType;
    /// <summary>
    /// useType is sent as a raw int with no enum attached, so the meaning of each value is decided
    /// entirely by the code that reads it.
    /// </summary>
    [ProtoMember(5, IsRequired = true, Name = @"useType", DataFormat = DataFormat.TwosComplement)]
    public int useType
    {
      get { return _useType; }
      set { _useType = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
