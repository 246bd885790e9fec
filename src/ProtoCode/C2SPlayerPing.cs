using System;
using ProtoBuf;

// Map heartbeat (TCP) and UDP ping
namespace ProtoCode
{
  // Client -> server
  [Serializable, ProtoContract(Name = @"C2SPlayerPing")]
  public partial class C2SPlayerPing : IExtensible
  {
    /// <summary>
    /// No fields: on UDP only the header's sequence number is used; unknown fields are kept here.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
