/*
 * Parachute-flight state for one player: a start position as a nested Vector3New message, and
 * three floats for the heading and the horizontal and vertical speeds.
 */
using System;
using ProtoBuf;

// Parachute flight (sent on TCP)
namespace ProtoCode
{
  // Client -> server
  [Serializable, ProtoContract(Name = @"C2SPlayerFly")]
  public partial class C2SPlayerFly : IExtensible
  {
    private int _playerIndex;
    [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
    public int playerIndex
    {
      get { return _playerIndex; }
      set { _playerIndex = value; }
    }
    private Vector3New _originPos;
    /// <summary>
    /// A nested message with DataFormat.Default is written as a length-prefixed embedded message on
    /// tag 2. Vector3New's own tag layout must therefore match on both ends for this field to
    /// decode.
    /// </summary>
    [ProtoMember(2, IsRequired = true, Name = @"originPos", DataFormat = DataFormat.Default)]
    public Vector3New originPos
    {
      get { return _originPos; }
      set { _originPos = value; }
    }
    /// <summary>
    /// Yaw of the horizontal move, in degrees.
    /// </summary>
    private float _horMoveEuler;
    /// <summary>
    /// FixedSize stores the float as four raw IEEE 754 bytes. Together with its one-byte tag, each
    /// float field here costs five bytes whatever its value.
    /// </summary>
    [ProtoMember(3, IsRequired = true, Name = @"horMoveEuler", DataFormat = DataFormat.FixedSize)]
    public float horMoveEuler
    {
      get { return _horMoveEuler; }
      set { _horMoveEuler = value; }
    }
    private float _horMoveSpeed;
    [ProtoMember(4, IsRequired = true, Name = @"horMoveSpeed", DataFormat = DataFormat.FixedSize)]
    public float horMoveSpeed
    {
      get { return _horMoveSpeed; }
      set { _horMoveSpeed = value; }
    }
    private float _verMoveSpeed;
    [ProtoMember(5, IsRequired = true, Name = @"verMoveSpeed", DataFormat = DataFormat.FixedSize)]
    public float verMoveSpeed
    {
      get { return _verMoveSpeed; }
      set { _verMoveSpeed = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
