/*
 * Holds the plane take-off data as three required protobuf fields: two Vector3New points under
 * tags 1 and 2, and a float under tag 3.
 */
using System;
using ProtoBuf;

// The plane takes off
namespace ProtoCode
{
  // Server -> client
  [Serializable, ProtoContract(Name = @"S2CPassengerPlaneTakeOff")]
  public partial class S2CPassengerPlaneTakeOff : IExtensible
  {
    private Vector3New _startPos;
    /// <summary>
    /// Fields are matched by tag number, not by name, so these tags must match the sender's schema.
    /// Renaming a property is harmless; renumbering a tag is not.
    /// </summary>
    [ProtoMember(1, IsRequired = true, Name = @"startPos", DataFormat = DataFormat.Default)]
    public Vector3New startPos
    {
      get { return _startPos; }
      set { _startPos = value; }
    }
    private Vector3New _stopPos;
    [ProtoMember(2, IsRequired = true, Name = @"stopPos", DataFormat = DataFormat.Default)]
    public Vector3New stopPos
    {
      get { return _stopPos; }
      set { _stopPos = value; }
    }
    private float _flySpeed;
    /// <summary>
    /// FixedSize stores the float as four raw bytes. Protobuf floats are always fixed 32-bit, so
    /// this gives the same layout as the default.
    /// </summary>
    [ProtoMember(3, IsRequired = true, Name = @"flySpeed", DataFormat = DataFormat.FixedSize)]
    public float flySpeed
    {
      get { return _flySpeed; }
      set { _flySpeed = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
