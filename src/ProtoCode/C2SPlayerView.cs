/*
 * Sends one player's position for the view list as a single packed int instead of a Vector3New.
 * That keeps the message to two varint fields.
 */
using System;
using ProtoBuf;

// Position report for the view list
namespace ProtoCode
{
  // Client -> server
  [Serializable, ProtoContract(Name = @"C2SPlayerView")]
  public partial class C2SPlayerView : IExtensible
  {
    private int _playerIndex;
    [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
    public int playerIndex
    {
      get { return _playerIndex; }
      set { _playerIndex = value; }
    }
    /// <summary>
    /// Packed x/z, as SynConverter.V3ToInt; ZigZag like PlayerView.playerPos.
    /// </summary>
    private int _playerPos;
    /// <summary>
    /// ZigZag maps signed values to unsigned ones before the varint: -1 becomes 1, 1 becomes 2 and
    /// -2 becomes 3. A negative packed position therefore costs about as few bytes as a positive
    /// one of similar size, instead of the ten bytes TwosComplement would need.
    /// </summary>
    [ProtoMember(2, IsRequired = true, Name = @"playerPos", DataFormat = DataFormat.ZigZag)]
    public int playerPos
    {
      get { return _playerPos; }
      set { _playerPos = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
