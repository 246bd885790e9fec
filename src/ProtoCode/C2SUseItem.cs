/*
 * Equips an owned item that is named only by its id string, the single required member on tag 1.
 * Any undeclared fields are kept in the extension slot.
 */
using System;
using ProtoBuf;

// Equip an owned item
namespace ProtoCode
{
  // Client -> server
  [Serializable, ProtoContract(Name = @"C2SUseItem")]
  public partial class C2SUseItem : IExtensible
  {
    private string _itemID;
    [ProtoMember(1, IsRequired = true, Name = @"itemID", DataFormat = DataFormat.Default)]
    public string itemID
    {
      get { return _itemID; }
      set { _itemID = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
