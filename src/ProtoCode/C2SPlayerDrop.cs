/*
 * Carries only the index of the player dropping from the plane, as a required varint on tag 1. An
 * index of 0 still encodes the field, because required members skip the default-value check.
 */
using System;
using ProtoBuf;

// Drop from the plane
namespace ProtoCode
{
  // Client -> server
  [Serializable, ProtoContract(Name = @"C2SPlayerDrop")]
  public partial class C2SPlayerDrop : IExtensible
  {
    private int _playerIndex;
    [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
    public int playerIndex
    {
      get { return _playerIndex; }
      set { _playerIndex = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
