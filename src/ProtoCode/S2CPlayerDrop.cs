using System;
using ProtoBuf;

// Drop from the plane
namespace ProtoCode
{
  // Server -> client
  [Serializable, ProtoContract(Name = @"S2CPlayerDrop")]
  public partial class S2CPlayerDrop : IExtensible
  {
    /// <summary>
    /// Same tags and types as C2SPlayerDrop, so the server can forward the payload bytes as they are.
    /// </summary>
    private int _playerIndex;
    [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
    public int playerIndex
    {
      get { return _playerIndex; }
      set { _playerIndex = value; }
    }
    /// <summary>
    /// This keeps unknown fields through a round trip.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
