/*
 * Protobuf-net message carrying one required varint errorCode at field 1. It is written even when
 * 0, and under TwosComplement a negative code would take ten bytes.
 */
using System;
using ProtoBuf;

//错误码
namespace ProtoCode
{
  //服务器->客户端
  [Serializable, ProtoContract(Name = @"S2CMapErrorCode")]
  public partial class S2CMapErrorCode : IExtensible
  {
    private int _errorCode;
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
