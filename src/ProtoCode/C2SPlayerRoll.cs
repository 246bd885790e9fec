/*
 * Describes a roll: who rolls, an integer range, a float duration, and a start point and a
 * direction as nested Vector3New messages. That makes five required members, on tags 1 to 5.
 */
using System;
using ProtoBuf;

// Roll
namespace ProtoCode
{
  // Client -> server
  [Serializable, ProtoContract(Name = @"C2SPlayerRoll")]
  public partial class C2SPlayerRoll : IExtensible
  {
    private int _playerIndex;
    [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
    public int playerIndex
    {
      get { return _playerIndex; }
      set { _playerIndex = value; }
    }
    private int _rollRange;
    /// <summary>
    /// rollRange is a varint int, while rollTime is a four-byte fixed float, so the two use
    /// different wire types. Changing either DataFormat changes the encoding, and the reader must
    /// be changed to match.
    /// </summary>
    [ProtoMember(2, IsRequired = true, Name = @"rollRange", DataFormat = DataFormat.TwosComplement)]
    public int rollRange
    {
      get { return _rollRange; }
      set { _rollRange = value; }
    }
    private float _rollTime;
    [ProtoMember(3, IsRequired = true, Name = @"rollTime", DataFormat = DataFormat.FixedSize)]
    public float rollTime
    {
      get { return _rollTime; }
      set { _rollTime = value; }
    }
    private Vector3New _startPos;
    [ProtoMember(4, IsRequired = true, Name = @"startPos", DataFormat = DataFormat.Default)]
    public Vector3New startPos
    {
      get { return _startPos; }
      set { _startPos = value; }
    }
    private Vector3New _dir;
    [ProtoMember(5, IsRequired = true, Name = @"dir", DataFormat = DataFormat.Default)]
    public Vector3New dir
    {
      get { return _dir; }
      set { _dir = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
