/*
 * Holds the protobuf-net contract for the server-to-client shot message. Each public property
 * wraps a private field and carries a fixed tag number, so renumbering a member breaks decoding
 * against the other side. All five members are marked required, and unknown tags go to the
 * extension store.
 */
using System;
using ProtoBuf;

// Shot
namespace ProtoCode
{
  // Server -> client
  [Serializable, ProtoContract(Name = @"S2CShootBullet")]
  public partial class S2CShootBullet : IExtensible
  {
    /// <summary>
    /// Same tags and types as C2SShootBullet, so the server can forward the payload bytes as they are.
    /// </summary>
    private int _playerIndex;
    /// <summary>
    /// TwosComplement writes a plain varint, so a negative index costs ten bytes on the wire.
    /// </summary>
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
    /// FixedSize stores the float as four raw bytes, whatever its value.
    /// </summary>
    [ProtoMember(5, IsRequired = true, Name = @"sniperRange", DataFormat = DataFormat.FixedSize)]
    public float sniperRange
    {
      get { return _sniperRange; }
      set { _sniperRange = value; }
    }
    /// <summary>
    /// This keeps unknown fields through a round trip.
    /// </summary>
    private IExtension extensionObject;
    /// <summary>
    /// The extension object is only allocated when createIfMissing is true, so messages without
    /// unknown fields carry none.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
