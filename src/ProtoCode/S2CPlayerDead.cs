/*
 * Reports a death to the client with a player index, a killer id, a skill id, two strings and a
 * list of S2CPlayerPos entries. The scalars are required protobuf fields under tags 1 to 5, and
 * the list is repeated under tag 6.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

// A role died
namespace ProtoCode
{
  // Server -> client
  [Serializable, ProtoContract(Name = @"S2CPlayerDead")]
  public partial class S2CPlayerDead : IExtensible
  {
    /// <summary>
    /// Same tags and types as C2SPlayerDead, so the server can forward the payload bytes as they are.
    /// </summary>
    private int _playerIndex;
    [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
    public int playerIndex
    {
      get { return _playerIndex; }
      set { _playerIndex = value; }
    }
    private int _killerID;
    /// <summary>
    /// Required ints are written even when they are zero, so a killerID of 0 still reaches the
    /// client as an explicit value.
    /// </summary>
    [ProtoMember(2, IsRequired = true, Name = @"killerID", DataFormat = DataFormat.TwosComplement)]
    public int killerID
    {
      get { return _killerID; }
      set { _killerID = value; }
    }
    private int _skillID;
    [ProtoMember(3, IsRequired = true, Name = @"skillID", DataFormat = DataFormat.TwosComplement)]
    public int skillID
    {
      get { return _skillID; }
      set { _skillID = value; }
    }
    private string _hitSTR;
    /// <summary>
    /// Protobuf strings travel as length-prefixed UTF-8.
    /// </summary>
    [ProtoMember(4, IsRequired = true, Name = @"hitSTR", DataFormat = DataFormat.Default)]
    public string hitSTR
    {
      get { return _hitSTR; }
      set { _hitSTR = value; }
    }
    private string _killName;
    [ProtoMember(5, IsRequired = true, Name = @"killName", DataFormat = DataFormat.Default)]
    public string killName
    {
      get { return _killName; }
      set { _killName = value; }
    }
    /// <summary>
    /// The list is created once and has no setter, so protobuf-net deserializes by adding to it. An
    /// empty list sends no tag 6 at all. Reading into the same instance twice would append the
    /// second batch to the first.
    /// </summary>
    private readonly List<S2CPlayerPos> _playerPos = new List<S2CPlayerPos>();
    [ProtoMember(6, Name = @"playerPos", DataFormat = DataFormat.Default)]
    public List<S2CPlayerPos> playerPos
    {
      get { return _playerPos; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
