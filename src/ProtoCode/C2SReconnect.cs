/*
 * Protobuf-net message with one required varint, playerID at number 1, written even when 0.
 * Unknown fields sent by a peer with a longer layout are kept in extensionObject.
 */
using System;
using ProtoBuf;

//断线重连
namespace ProtoCode
{
  //客户端->服务器
  [Serializable, ProtoContract(Name = @"C2SReconnect")]
  public partial class C2SReconnect : IExtensible
  {
    private int _playerID;
    [ProtoMember(1, IsRequired = true, Name = @"playerID", DataFormat = DataFormat.TwosComplement)]
    public int playerID
    {
      get { return _playerID; }
      set { _playerID = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
