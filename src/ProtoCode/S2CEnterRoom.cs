/*
 * Reply message with a single required varint, matchWillTime, at field number 1, written even when
 * 0. Its field 1 is unrelated to field 1 of C2SEnterRoom, because each message type has its own
 * numbering.
 */
using System;
using ProtoBuf;

//进入房间
namespace ProtoCode
{
  //服务器->客户端
  [Serializable, ProtoContract(Name = @"S2CEnterRoom")]
  public partial class S2CEnterRoom : IExtensible
  {
    private int _matchWillTime;
    [ProtoMember(1, IsRequired = true, Name = @"matchWillTime", DataFormat = DataFormat.TwosComplement)]
    public int matchWillTime
    {
      get { return _matchWillTime; }
      set { _matchWillTime = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
