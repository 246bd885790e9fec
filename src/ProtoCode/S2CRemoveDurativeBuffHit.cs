using System;
using ProtoBuf;

// End a lasting hit of a buff
namespace ProtoCode
{
  // Server -> client
  [Serializable, ProtoContract(Name = @"S2CRemoveDurativeBuffHit")]
  public partial class S2CRemoveDurativeBuffHit : IExtensible
  {
    /// <summary>
    /// Same tags and types as C2SRemoveDurativeBuffHit, so the server can forward the payload bytes as
    /// they are.
    /// </summary>
    private int _playerIndex;
    [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
    public int playerIndex
    {
      get { return _playerIndex; }
      set { _playerIndex = value; }
    }
    private int _buffID;
    [ProtoMember(2, IsRequired = true, Name = @"buffID", DataFormat = DataFormat.TwosComplement)]
    public int buffID
    {
      get { return _buffID; }
      set { _buffID = value; }
    }
    /// <summary>
    /// This keeps unknown fields through a round trip.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
