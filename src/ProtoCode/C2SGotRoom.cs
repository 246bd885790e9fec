/*
 * Acknowledges a room by sending the player id and room id on tags 1 and 2, both as plain varint
 * ints. The extension slot keeps any field this class does not declare, so such a field survives a
 * decode and re-encode.
 */
using System;
using ProtoBuf;

// Room received, before connecting to the map
namespace ProtoCode
{
  // Client -> server
  [Serializable, ProtoContract(Name = @"C2SGotRoom")]
  public partial class C2SGotRoom : IExtensible
  {
    private int _playerID;
    [ProtoMember(1, IsRequired = true, Name = @"playerID", DataFormat = DataFormat.TwosComplement)]
    public int playerID
    {
      get { return _playerID; }
      set { _playerID = value; }
    }
    private int _roomID;
    [ProtoMember(2, IsRequired = true, Name = @"roomID", DataFormat = DataFormat.TwosComplement)]
    public int roomID
    {
      get { return _roomID; }
      set { _roomID = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
