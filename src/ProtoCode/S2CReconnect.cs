/*
 * Protobuf-net message with a required sequence number and an optional info code.
 */
using ProtoBuf;
using System;
using System.ComponentModel;

//断线重连
namespace ProtoCode
{
  //服务器->客户端
  [Serializable, ProtoContract(Name = @"S2CReconnect")]
  public partial class S2CReconnect : IExtensible
  {
    private int _udpSeqNum;
    [ProtoMember(1, IsRequired = true, Name = @"udpSeqNum", DataFormat = DataFormat.TwosComplement)]
    public int udpSeqNum
    {
      get { return _udpSeqNum; }
      set { _udpSeqNum = value; }
    }

    private int _infoCode;
    /// <summary>
    /// Unlike the other fields, infoCode is optional with a default of 0. Protobuf-net skips
    /// writing it when it is 0, and a receiver that finds it absent leaves it at 0, so a value of 0
    /// and a missing field look the same.
    /// </summary>
    [ProtoMember(2, IsRequired = false, Name = @"infoCode", DataFormat = DataFormat.TwosComplement), DefaultValue(default(int))]
    public int infoCode
    {
      get { return _infoCode; }
      set { _infoCode = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
