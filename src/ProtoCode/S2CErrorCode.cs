/*
 * Carries one error code from the server to the client as protobuf tag 1.
 */
using System;
using ProtoBuf;

// Error push
namespace ProtoCode
{
  // Server -> client
  [Serializable, ProtoContract(Name = @"S2CErrorCode")]
  public partial class S2CErrorCode : IExtensible
  {
    private int _errorCode;
    /// <summary>
    /// The code is written as a plain varint, so a negative value takes ten bytes. IsRequired makes
    /// a code of 0 get written as well.
    /// </summary>
    [ProtoMember(1, IsRequired = true, Name = @"errorCode", DataFormat = DataFormat.TwosComplement)]
    public int errorCode
    {
      get { return _errorCode; }
      set { _errorCode = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
