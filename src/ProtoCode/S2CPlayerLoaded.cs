using System;
using ProtoBuf;

// Map scene loaded
namespace ProtoCode
{
  // Server -> client
  [Serializable, ProtoContract(Name = @"S2CPlayerLoaded")]
  public partial class S2CPlayerLoaded : IExtensible
  {
    /// <summary>
    /// Same tags and types as C2SPlayerLoaded, so the server can forward the payload bytes as they are.
    /// </summary>
    private int _playerID;
    [ProtoMember(1, IsRequired = true, Name = @"playerID", DataFormat = DataFormat.TwosComplement)]
    public int playerID
    {
      get { return _playerID; }
      set { _playerID = value; }
    }
    private int _playerIndex;
    [ProtoMember(2, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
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
