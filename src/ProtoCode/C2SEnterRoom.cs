/*
 * Request message serialized by protobuf-net with five required fields numbered 1 to 5. A receiver
 * decodes by these numbers, so renumbering or retyping a member breaks compatibility with any peer
 * built from the old layout. Each property only reads or writes its backing field.
 */
using System;
using ProtoBuf;

//进入房间
namespace ProtoCode
{
  //客户端->服务器
  [Serializable, ProtoContract(Name = @"C2SEnterRoom")]
  public partial class C2SEnterRoom : IExtensible
  {
    private int _roomID;
    /// <summary>
    /// TwosComplement writes roomID as a plain varint, so small positive IDs take one or two bytes
    /// but any negative value takes ten.
    /// </summary>
    [ProtoMember(1, IsRequired = true, Name = @"roomID", DataFormat = DataFormat.TwosComplement)]
    public int roomID
    {
      get { return _roomID; }
      set { _roomID = value; }
    }
    private int _playerID;
    [ProtoMember(2, IsRequired = true, Name = @"playerID", DataFormat = DataFormat.TwosComplement)]
    public int playerID
    {
      get { return _playerID; }
      set { _playerID = value; }
    }
    private PlayerInfo _playerInfo;
    [ProtoMember(3, IsRequired = true, Name = @"playerInfo", DataFormat = DataFormat.Default)]
    public PlayerInfo playerInfo
    {
      get { return _playerInfo; }
      set { _playerInfo = value; }
    }
    private string _key;
    [ProtoMember(4, IsRequired = true, Name = @"key", DataFormat = DataFormat.Default)]
    public string key
    {
      get { return _key; }
      set { _key = value; }
    }
    private int _udpPort;
    [ProtoMember(5, IsRequired = true, Name = @"udpPort", DataFormat = DataFormat.TwosComplement)]
    public int udpPort
    {
      get { return _udpPort; }
      set { _udpPort = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
