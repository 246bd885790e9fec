/*
 * Protobuf-net message pairing a player index (field 1) with a skill ID (field 2), both varint
 * ints written even when zero. S2COpenMuzzleEffect uses the same numbers and formats, so the two
 * stay wire-compatible only while their layouts match.
 */
using ProtoBuf;
using System;

//枪口特效
namespace ProtoCode
{
  //客户端->服务器
  [Serializable, ProtoContract(Name = @"C2SOpenMuzzleEffect")]
  public partial class C2SOpenMuzzleEffect : IExtensible
  {
    private int _playerIndex;
    [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
    public int playerIndex
    {
      get { return _playerIndex; }
      set { _playerIndex = value; }
    }
    private int _skillID;
    [ProtoMember(2, IsRequired = true, Name = @"skillID", DataFormat = DataFormat.TwosComplement)]
    public int skillID
    {
      get { return _skillID; }
      set { _skillID = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
