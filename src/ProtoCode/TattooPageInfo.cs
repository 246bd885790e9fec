using System;
using ProtoBuf;

// Page entry of S2CQueryTattooPages
namespace ProtoCode
{
  // Nested message (element of other messages)
  [Serializable, ProtoContract(Name = @"TattooPageInfo")]
  public partial class TattooPageInfo : IExtensible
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
