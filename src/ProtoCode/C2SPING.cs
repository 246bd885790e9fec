using System;
using ProtoBuf;

// Lobby heartbeat
namespace ProtoCode
{
  // Client -> server
  [Serializable, ProtoContract(Name = @"C2SPING")]
  public partial class C2SPING : IExtensible
  {
    /// <summary>
    /// No fields: the command number alone is the request; unknown fields are kept here.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
