/*
 * Protobuf-net message carrying a player index and an action ID as required varint fields 1 and 2.
 * Its layout matches S2CPlayerAction field for field, so a change to one number or format here
 * needs the same change there.
 */
using ProtoBuf;
using System;

//玩家动作
namespace ProtoCode
{
  //客户端->服务器
  [Serializable, ProtoContract(Name = @"C2SPlayerAction")]
  public partial class C2SPlayerAction : IExtensible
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
