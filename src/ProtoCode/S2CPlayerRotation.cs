/*
 * Protobuf-net message that mirrors C2SPlayerRotation, with a varint player index and a float
 * rotation value.
 */
using ProtoBuf;
using System;

//玩家旋转
namespace ProtoCode
{
  //服务器->客户端
  [Serializable, ProtoContract(Name = @"S2CPlayerRotation")]
  public partial class S2CPlayerRotation : IExtensible
  {
    private int _playerIndex;
    [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
    public int playerIndex
    {
      get { return _playerIndex; }
      set { _playerIndex = value; }
    }
    private float _playerRot;
    /// <summary>
    /// FixedSize stores the float in four bytes, the standard protobuf float encoding. A value such
    /// as 90.5 is sent exactly as its 32-bit IEEE pattern, with no rounding on the wire.
    /// </summary>
    [ProtoMember(2, IsRequired = true, Name = @"playerRot", DataFormat = DataFormat.FixedSize)]
    public float playerRot
    {
      get { return _playerRot; }
      set { _playerRot = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
