using System;
using System.Collections.Generic;
using ProtoBuf;

// Get the account's roles
namespace ProtoCode
{
  // Server -> client
  [Serializable, ProtoContract(Name = @"S2CGetRoles")]
  public partial class S2CGetRoles : IExtensible
  {
    /// <summary>
    /// Empty when the account has no role yet; the client then shows role creation.
    /// </summary>
    private readonly List<RoleInfo> _roleInfo = new List<RoleInfo>();
    [ProtoMember(1, Name = @"roleInfo", DataFormat = DataFormat.Default)]
    public List<RoleInfo> roleInfo
    {
      get { return _roleInfo; }
    }
    /// <summary>
    /// This keeps unknown fields through a round trip.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
