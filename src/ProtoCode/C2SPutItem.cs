/*
 * Protobuf-net message with seven required fields that mix varint ints, length-prefixed UTF-8
 * strings, a bool and a nested Vector3New sub-message. Every field is written even when it holds
 * its default. S2CPutItem mirrors this layout exactly, so the two types must change together or
 * one side will misread the other's bytes.
 */
using System;
using ProtoBuf;

//技能放置道具
namespace ProtoCode
{
  //客户端->服务器
  [Serializable, ProtoContract(Name = @"C2SPutItem")]
  public partial class C2SPutItem : IExtensible
  {
    private int _playerIndex;
    [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
    public int playerIndex
    {
      get { return _playerIndex; }
      set { _playerIndex = value; }
    }
    /// <summary>
    /// The message carries both an int id (field 2) and a string itemId (field 3). They are
    /// separate wire fields, and this class does not derive either one from the other.
    /// </summary>
    private int _id;
    [ProtoMember(2, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    private string _itemId;
    [ProtoMember(3, IsRequired = true, Name = @"itemId", DataFormat = DataFormat.Default)]
    public string itemId
    {
      get { return _itemId; }
      set { _itemId = value; }
    }
    private Vector3New _itemPos;
    [ProtoMember(4, IsRequired = true, Name = @"itemPos", DataFormat = DataFormat.Default)]
    public Vector3New itemPos
    {
      get { return _itemPos; }
      set { _itemPos = value; }
    }
    private int _num;
    [ProtoMember(5, IsRequired = true, Name = @"num", DataFormat = DataFormat.TwosComplement)]
    public int num
    {
      get { return _num; }
      set { _num = value; }
    }
    private bool _isDropItem;
    /// <summary>
    /// The bool is written as a varint 0 or 1. Because the field is required, false is still sent
    /// rather than left out.
    /// </summary>
    [ProtoMember(6, IsRequired = true, Name = @"isDropItem", DataFormat = DataFormat.Default)]
    public bool isDropItem
    {
      get { return _isDropItem; }
      set { _isDropItem = value; }
    }
    private string _itemJson;
    [ProtoMember(7, IsRequired = true, Name = @"itemJson", DataFormat = DataFormat.Default)]
    public string itemJson
    {
      get { return _itemJson; }
      set { _itemJson = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
