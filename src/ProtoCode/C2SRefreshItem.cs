/*
 * Reports that one of a player's items changed: the item id as a string, a count, a position and
 * an isReplace flag, each a required member on tags 1 to 5.
 */
using System;
using ProtoBuf;

// An item's durability or count changed (command RefreshDurability)
namespace ProtoCode
{
  // Client -> server
  [Serializable, ProtoContract(Name = @"C2SRefreshItem")]
  public partial class C2SRefreshItem : IExtensible
  {
    private int _playerIndex;
    [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
    public int playerIndex
    {
      get { return _playerIndex; }
      set { _playerIndex = value; }
    }
    private string _itemId;
    [ProtoMember(2, IsRequired = true, Name = @"itemId", DataFormat = DataFormat.Default)]
    public string itemId
    {
      get { return _itemId; }
      set { _itemId = value; }
    }
    private int _count;
    /// <summary>
    /// count and pos are plain ints. Since required members are always written, a 0 here is a real
    /// value on the wire, not an absent field.
    /// </summary>
    [ProtoMember(3, IsRequired = true, Name = @"count", DataFormat = DataFormat.TwosComplement)]
    public int count
    {
      get { return _count; }
      set { _count = value; }
    }
    private int _pos;
    [ProtoMember(4, IsRequired = true, Name = @"pos", DataFormat = DataFormat.TwosComplement)]
    public int pos
    {
      get { return _pos; }
      set { _pos = value; }
    }
    /// <summary>
    /// The bool is encoded as a one-byte varint, 0 or 1.
    /// </summary>
    private bool _isReplace;
    [ProtoMember(5, IsRequired = true, Name = @"isReplace", DataFormat = DataFormat.Default)]
    public bool isReplace
    {
      get { return _isReplace; }
      set { _isReplace = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
