/*
 * Protobuf-net message sending a player index and an int named playerPos, both required.
 */
using ProtoBuf;
using System;

//玩家位置
namespace ProtoCode
{
  //客户端->服务器
  [Serializable, ProtoContract(Name = @"C2SPlayerPos")]
  public partial class C2SPlayerPos : IExtensible
  {
    private int _playerIndex;
    [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
    public int playerIndex
    {
      get { return _playerIndex; }
      set { _playerIndex = value; }
    }
    private int _playerPos;
    /// <summary>
    /// ZigZag maps -1 to 1, 1 to 2 and -2 to 3 before the varint, so negative values stay short
    /// instead of taking ten bytes as under TwosComplement.
    /// </summary>
    [ProtoMember(2, IsRequired = true, Name = @"playerPos", DataFormat = DataFormat.ZigZag)]
    public int playerPos
    {
      get { return _playerPos; }
      set { _playerPos = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
