using System;
using ProtoBuf;

// Buy a shop entry
namespace ProtoCode
{
  // Client -> server
  [Serializable, ProtoContract(Name = @"C2SBuyItem")]
  public partial class C2SBuyItem : IExtensible
  {
    /// <summary>
    /// The shop entry id (ShopInfoData.id), not an item id string.
    /// </summary>
    private int _itemID;
    [ProtoMember(1, IsRequired = true, Name = @"itemID", DataFormat = DataFormat.TwosComplement)]
    public int itemID
    {
      get { return _itemID; }
      set { _itemID = value; }
    }
    /// <summary>
    /// This keeps unknown fields through a round trip.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
