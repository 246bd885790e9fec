/*
 * Reports a death with the dead player's index, the killer, the skill, two strings and a list of
 * position entries. The five scalar members are required and always written. The list is an
 * optional repeated field, so an empty list adds nothing to the encoded message.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

// A role died
namespace ProtoCode
{
  // Client -> server
  [Serializable, ProtoContract(Name = @"C2SPlayerDead")]
  public partial class C2SPlayerDead : IExtensible
  {
    private int _playerIndex;
    [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
    public int playerIndex
    {
      get { return _playerIndex; }
      set { _playerIndex = value; }
    }
    /// <summary>
    /// playerIndex of the killer; 0 means no killer (poison).
    /// </summary>
    private int _killerID;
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
    /// Positions of the roles at the time of death.
    /// </summary>
    private readonly List<C2SPlayerPos> _playerPos = new List<C2SPlayerPos>();
    /// <summary>
    /// The list has no setter and is created only once, so protobuf-net fills it by calling Add on
    /// that same instance, one element per nested tag-6 message, in wire order. Merging into an
    /// existing instance appends to what is already in the list instead of replacing it, so a
    /// reused object must be cleared first.
    /// </summary>
    [ProtoMember(6, Name = @"playerPos", DataFormat = DataFormat.Default)]
    public List<C2SPlayerPos> playerPos
    {
      get { return _playerPos; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
