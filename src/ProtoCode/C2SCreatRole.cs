/*
 * Request body for creating a role, sent through protobuf-net as three required members on tags 1
 * to 3. The tag numbers, not the property names, identify each field on the wire, so renumbering
 * one breaks decoding on the other side.
 */
using System;
using ProtoBuf;

// Create a role
namespace ProtoCode
{
  // Client -> server
  [Serializable, ProtoContract(Name = @"C2SCreatRole")]
  public partial class C2SCreatRole : IExtensible
  {
    private int _accountId;
    /// <summary>
    /// TwosComplement is a plain varint: a non-negative id takes 1 to 5 bytes, while a negative id
    /// takes 10.
    /// </summary>
    [ProtoMember(1, IsRequired = true, Name = @"accountId", DataFormat = DataFormat.TwosComplement)]
    public int accountId
    {
      get { return _accountId; }
      set { _accountId = value; }
    }
    private string _nickName;
    [ProtoMember(2, IsRequired = true, Name = @"nickName", DataFormat = DataFormat.Default)]
    public string nickName
    {
      get { return _nickName; }
      set { _nickName = value; }
    }
    private string _ip;
    [ProtoMember(3, IsRequired = true, Name = @"ip", DataFormat = DataFormat.Default)]
    public string ip
    {
      get { return _ip; }
      set { _ip = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
