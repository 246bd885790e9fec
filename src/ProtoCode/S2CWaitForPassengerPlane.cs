/*
 * Carries one int, remainingTime, as required protobuf tag 1.
 */
using System;
using ProtoBuf;

// Countdown before the plane takes off
namespace ProtoCode
{
  // Server -> client
  [Serializable, ProtoContract(Name = @"S2CWaitForPassengerPlane")]
  public partial class S2CWaitForPassengerPlane : IExtensible
  {
    /// <summary>
    /// Seconds.
    /// </summary>
    private int _remainingTime;
    /// <summary>
    /// Because the field is required, a remaining time of 0 is still written. Any value from 0 to
    /// 127 takes two bytes: key byte 8 and one varint byte.
    /// </summary>
    [ProtoMember(1, IsRequired = true, Name = @"remainingTime", DataFormat = DataFormat.TwosComplement)]
    public int remainingTime
    {
      get { return _remainingTime; }
      set { _remainingTime = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
