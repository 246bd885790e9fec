using System;
using ProtoBuf;

// Updatekey.ItemNew: an item the role did not own
namespace ProtoCode
{
  // Nested message (element of other messages)
  [Serializable, ProtoContract(Name = @"UpdateVar4")]
  public partial class UpdateVar4 : IExtensible
  {
    private ItemInfo _item;
    [ProtoMember(1, IsRequired = true, Name = @"item", DataFormat = DataFormat.Default)]
    public ItemInfo item
    {
      get { return _item; }
      set { _item = value; }
    }
    /// <summary>
    /// This keeps unknown fields through a round trip.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
