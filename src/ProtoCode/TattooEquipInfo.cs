using System;
using ProtoBuf;

// Equip entry of S2CGetTattooEquipInfo
namespace ProtoCode
{
  // Nested message (element of other messages)
  [Serializable, ProtoContract(Name = @"TattooEquipInfo")]
  public partial class TattooEquipInfo : IExtensible
  {
    /// <summary>
    /// No field of this element is read by the client, so none is declared yet; whatever the server
    /// sends is kept here and survives a round trip.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
