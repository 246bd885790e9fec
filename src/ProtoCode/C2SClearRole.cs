using System;
using ProtoBuf;

// Delete the role
namespace ProtoCode
{
  // Client -> server
  [Serializable, ProtoContract(Name = @"C2SClearRole")]
  public partial class C2SClearRole : IExtensible
  {
    /// <summary>
    /// No fields: the command number alone is the request; unknown fields are kept here.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
