/*
 * Protobuf-net message with required varint fields 1 and 2 for a player index and an action ID.
 * Unknown fields from a peer with a longer layout are kept in extensionObject, so they survive a
 * decode and re-encode of this message.
 */
using ProtoBuf;
using System;

//玩家动作
namespace ProtoCode
{
  //服务器->客户端
  [Serializable, ProtoContract(Name = @"S2CPlayerAction")]
  public partial class S2CPlayerAction : IExtensible
  {
    private int _playerIndex;
    [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
    public int playerIndex
    {
      get { return _playerIndex; }
      set { _playerIndex = value; }
    }
    private int _actionID;
    [ProtoMember(2, IsRequired = true, Name = @"actionID", DataFormat = DataFormat.TwosComplement)]
    public int actionID
    {
      get { return _actionID; }
      set { _actionID = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
