/*
 * Protobuf-net message with a player index (field 1) and a skill ID (field 2), both required
 * varints written even at zero. Its numbering and formats match C2SOpenMuzzleEffect, so the two
 * stay wire-compatible only if both are changed together.
 */
using System;
using ProtoBuf;

//枪口特效
namespace ProtoCode
{
  //服务器->客户端
  [Serializable, ProtoContract(Name = @"S2COpenMuzzleEffect")]
  public partial class S2COpenMuzzleEffect : IExtensible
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
