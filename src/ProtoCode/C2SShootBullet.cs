/*
 * Protobuf-net message for a shot, made of two varint ints, two nested Vector3New sub-messages and
 * a float, all required. The receiver decodes by field number, so the order of the properties in
 * this class does not matter, but their numbers do.
 */
using System;
using ProtoBuf;

//发射子弹
namespace ProtoCode
{
  //客户端->服务器
  [Serializable, ProtoContract(Name = @"C2SShootBullet")]
  public partial class C2SShootBullet : IExtensible
  {
    private int _playerIndex;
    [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
    public int playerIndex
    {
      get { return _playerIndex; }
      set { _playerIndex = value; }
    }
    private int _bulletID;
    [ProtoMember(2, IsRequired = true, Name = @"bulletID", DataFormat = DataFormat.TwosComplement)]
    public int bulletID
    {
      get { return _bulletID; }
      set { _bulletID = value; }
    }
    private Vector3New _bulletDir;
    /// <summary>
    /// Each Vector3New is written as a length-prefixed embedded message, so its encoded size
    /// depends on the Vector3New contract, not on this class.
    /// </summary>
    [ProtoMember(3, IsRequired = true, Name = @"bulletDir", DataFormat = DataFormat.Default)]
    public Vector3New bulletDir
    {
      get { return _bulletDir; }
      set { _bulletDir = value; }
    }
    private Vector3New _scopePos;
    [ProtoMember(4, IsRequired = true, Name = @"scopePos", DataFormat = DataFormat.Default)]
    public Vector3New scopePos
    {
      get { return _scopePos; }
      set { _scopePos = value; }
    }
    private float _sniperRange;
    /// <summary>
    /// FixedSize keeps the float at four bytes. IsRequired writes it even at 0.0, so the field is
    /// never omitted.
    /// </summary>
    [ProtoMember(5, IsRequired = true, Name = @"sniperRange", DataFormat = DataFormat.FixedSize)]
    public float sniperRange
    {
      get { return _sniperRange; }
      set { _sniperRange = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
