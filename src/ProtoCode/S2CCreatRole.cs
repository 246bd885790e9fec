/*
 * Reply to role creation that carries the new role as one nested RoleInfo on tag 1. RoleInfo's own
 * tags and required members apply inside that embedded message.
 */
using System;
using ProtoBuf;

// Create a role
namespace ProtoCode
{
  // Server -> client
  [Serializable, ProtoContract(Name = @"S2CCreatRole")]
  public partial class S2CCreatRole : IExtensible
  {
    private RoleInfo _roleInfo;
    [ProtoMember(1, IsRequired = true, Name = @"roleInfo", DataFormat = DataFormat.Default)]
    public RoleInfo roleInfo
    {
      get { return _roleInfo; }
      set { _roleInfo = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
