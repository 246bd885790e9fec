/*
 * Reports a player's new HP together with the skill that caused it, a string for the hit and a
 * flag for whether it was a hit. All five members are required, on tags 1 to 5.
 */
using System;
using ProtoBuf;

// A role's HP changed
namespace ProtoCode
{
  // Client -> server
  [Serializable, ProtoContract(Name = @"C2SRefreshHp")]
  public partial class C2SRefreshHp : IExtensible
  {
    private int _playerIndex;
    [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
    public int playerIndex
    {
      get { return _playerIndex; }
      set { _playerIndex = value; }
    }
    private int _skillID;
    [ProtoMember(2, IsRequired = true, Name = @"skillID", DataFormat = DataFormat.TwosComplement)]
    public int skillID
    {
      get { return _skillID; }
      set { _skillID = value; }
    }
    private int _hp;
    /// <summary>
    /// hp uses TwosComplement rather than ZigZag, so a negative value would take ten bytes on the
    /// wire.
    /// </summary>
    [ProtoMember(3, IsRequired = true, Name = @"hp", DataFormat = DataFormat.TwosComplement)]
    public int hp
    {
      get { return _hp; }
      set { _hp = value; }
    }
    private string _hitSTR;
    [ProtoMember(4, IsRequired = true, Name = @"hitSTR", DataFormat = DataFormat.Default)]
    public string hitSTR
    {
      get { return _hitSTR; }
      set { _hitSTR = value; }
    }
    private bool _isHit;
    /// <summary>
    /// A bool with DataFormat.Default is a varint of 0 or 1. Because the member is required, false
    /// is still written as 0 rather than left out.
    /// </summary>
    [ProtoMember(5, IsRequired = true, Name = @"isHit", DataFormat = DataFormat.Default)]
    public bool isHit
    {
      get { return _isHit; }
      set { _isHit = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
