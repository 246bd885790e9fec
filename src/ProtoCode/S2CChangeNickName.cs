using System;
using ProtoBuf;

// Rename the role
namespace ProtoCode
{
  // Server -> client
  [Serializable, ProtoContract(Name = @"S2CChangeNickName")]
  public partial class S2CChangeNickName : IExtensible
  {
    /// <summary>
    /// No fields are read: the reply's arrival is the answer; unknown fields are kept here.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
