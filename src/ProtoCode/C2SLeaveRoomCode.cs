/*
 * Single-field protobuf-net message holding a player index as field 1. IsRequired makes the
 * serializer write it even when it is 0, so a zero index still appears on the wire.
 */
using ProtoBuf;
using System;

//离开房间
namespace ProtoCode
{
  //客户端->服务器
  [Serializable, ProtoContract(Name = @"C2SLeaveRoom")]
  public partial class C2SLeaveRoom : IExtensible
  {
    private int _playerIndex;
    [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
    public int playerIndex
    {
      get { return _playerIndex; }
      set { _playerIndex = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
