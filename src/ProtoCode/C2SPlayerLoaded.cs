/*
 * Tells the server the map scene has loaded, pairing the player's role id with the playerIndex
 * that the other in-map messages here also carry. Both are required varints, on tags 1 and 2.
 */
using System;
using ProtoBuf;

// Map scene loaded
namespace ProtoCode
{
  // Client -> server
  [Serializable, ProtoContract(Name = @"C2SPlayerLoaded")]
  public partial class C2SPlayerLoaded : IExtensible
  {
    /// <summary>
    /// roleID of the loaded player.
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
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
