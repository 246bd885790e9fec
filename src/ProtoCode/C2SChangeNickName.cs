/*
 * Protobuf message carrying the new name for the local role; its single field is required string
 * field 1, and the extension object keeps fields this contract does not declare.
 */
using System;
using ProtoBuf;

// Rename the role
namespace ProtoCode
{
  // Client -> server
  [Serializable, ProtoContract(Name = @"C2SChangeNickName")]
  public partial class C2SChangeNickName : IExtensible
  {
    private string _nickName;
    [ProtoMember(1, IsRequired = true, Name = @"nickName", DataFormat = DataFormat.Default)]
    public string nickName
    {
      get { return _nickName; }
      set { _nickName = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
