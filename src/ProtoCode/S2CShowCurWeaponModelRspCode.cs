/*
 * Protobuf-net message that mirrors C2SShowCurWeaponModel: a varint player index, a
 * length-prefixed UTF-8 itemId and a varint sex, all required and numbered 1 to 3.
 */
using ProtoBuf;
using System;

//显示当前武器模型
namespace ProtoCode
{
  //服务器->客户端
  [Serializable, ProtoContract(Name = @"S2CShowCurWeaponModel")]
  public partial class S2CShowCurWeaponModel : IExtensible
  {
    private int _playerIndex;
    [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
    public int playerIndex
    {
      get { return _playerIndex; }
      set { _playerIndex = value; }
    }

    private string _itemId;
    [ProtoMember(2, IsRequired = true, Name = @"itemId", DataFormat = DataFormat.Default)]
    public string itemId
    {
      get { return _itemId; }
      set { _itemId = value; }
    }
    private int _sex;
    /// <summary>
    /// sex is an ordinary varint int at field 3. Any int value fits, and the message itself places
    /// no limit on it.
    /// </summary>
    [ProtoMember(3, IsRequired = true, Name = @"sex", DataFormat = DataFormat.TwosComplement)]
    public int sex
    {
      get { return _sex; }
      set { _sex = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
