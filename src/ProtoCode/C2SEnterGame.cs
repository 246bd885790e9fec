/*
 * Request to enter the game with a chosen role on a given server, with the client's version string
 * sent alongside. All three members are required, so protobuf-net writes each int even when it is
 * 0 instead of skipping it as a default.
 */
using System;
using ProtoBuf;

// Enter the game with a role
namespace ProtoCode
{
  // Client -> server
  [Serializable, ProtoContract(Name = @"C2SEnterGame")]
  public partial class C2SEnterGame : IExtensible
  {
    private int _roleId;
    [ProtoMember(1, IsRequired = true, Name = @"roleId", DataFormat = DataFormat.TwosComplement)]
    public int roleId
    {
      get { return _roleId; }
      set { _roleId = value; }
    }
    private int _serverID;
    [ProtoMember(2, IsRequired = true, Name = @"serverID", DataFormat = DataFormat.TwosComplement)]
    public int serverID
    {
      get { return _serverID; }
      set { _serverID = value; }
    }
    private string _version;
    /// <summary>
    /// Strings with DataFormat.Default go on the wire as a length-prefixed UTF-8 field under tag 3.
    /// </summary>
    [ProtoMember(3, IsRequired = true, Name = @"version", DataFormat = DataFormat.Default)]
    public string version
    {
      get { return _version; }
      set { _version = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
