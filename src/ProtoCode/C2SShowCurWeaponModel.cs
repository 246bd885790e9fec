/*
 * Protobuf-net message pairing a player index with a string itemId and an int sex, as required
 * fields 1 to 3. S2CShowCurWeaponModel uses the identical numbering and formats.
 */
using ProtoBuf;
using System;

//显示当前武器模型
namespace ProtoCode
{
  //客户端->服务器
  [Serializable, ProtoContract(Name = @"C2SShowCurWeaponModel")]
  public partial class C2SShowCurWeaponModel : IExtensible
  {
    private int _playerIndex;
    [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
    public int playerIndex
    {
      get { return _playerIndex; }
      set { _playerIndex = value; }
    }
    private string _itemId;
    /// <summary>
    /// Strings are sent as length-prefixed UTF-8. Because the field is required, an empty string is
    /// still written as a zero-length entry.
    /// </summary>
    [ProtoMember(2, IsRequired = true, Name = @"itemId", DataFormat = DataFormat.Default)]
    public string itemId
    {
      get { return _itemId; }
      set { _itemId = value; }
    }
    private int _sex;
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
