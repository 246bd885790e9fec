/*
 * Protobuf-net message carrying a key/value pair of ints for one player index, as required fields
 * 1 to 3. All three are plain varints, so a negative propValue costs ten bytes on the wire. The
 * matching S2CPlayerProp uses the same numbering.
 */
using ProtoBuf;
using System;

//玩家属性
namespace ProtoCode
{
  //客户端->服务器
  [Serializable, ProtoContract(Name = @"C2SPlayerProp")]
  public partial class C2SPlayerProp : IExtensible
  {
    private int _playerIndex;
    [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
    public int playerIndex
    {
      get { return _playerIndex; }
      set { _playerIndex = value; }
    }
    private int _propKey;
    [ProtoMember(2, IsRequired = true, Name = @"propKey", DataFormat = DataFormat.TwosComplement)]
    public int propKey
    {
      get { return _propKey; }
      set { _propKey = value; }
    }
    private int _propValue;
    [ProtoMember(3, IsRequired = true, Name = @"propValue", DataFormat = DataFormat.TwosComplement)]
    public int propValue
    {
      get { return _propValue; }
      set { _propValue = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
