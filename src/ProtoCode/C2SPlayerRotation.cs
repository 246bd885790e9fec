/*
 * Protobuf-net message sending a player index and a single float named playerRot.
 */
using System;
using ProtoBuf;

//玩家旋转
namespace ProtoCode
{
  //客户端->服务器
  [Serializable, ProtoContract(Name = @"C2SPlayerRotation")]
  public partial class C2SPlayerRotation : IExtensible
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
    /// FixedSize stores the float as four bytes, which is how protobuf always encodes a float.
    /// IsRequired still writes 0.0 explicitly rather than omitting it.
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
