/*
 * Protobuf-net message that mirrors C2SPlayerPos field for field.
 */
using ProtoBuf;
using System;

//玩家位置
namespace ProtoCode
{
  //服务器->客户端
  [Serializable, ProtoContract(Name = @"S2CPlayerPos")]
  public partial class S2CPlayerPos : IExtensible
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
    /// ZigZag turns -1 into 1, 1 into 2 and -2 into 3 before the varint, so small negative values
    /// take one byte. Both message types must keep this format, or the int decodes wrongly.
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
