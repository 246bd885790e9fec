/*
 * Protobuf-net message matching the shape of C2SLeaveRoom: one required varint playerIndex at
 * field 1, written even when 0. Unknown incoming fields are held in extensionObject.
 */
using ProtoBuf;
using System;

//离开房间
namespace ProtoCode
{
  //服务器->客户端
  [Serializable, ProtoContract(Name = @"S2CLeaveRoom")]
  public partial class S2CLeaveRoom : IExtensible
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
