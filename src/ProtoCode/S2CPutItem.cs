/*
 * Protobuf-net message with seven required fields laid out the same way as C2SPutItem, so the same
 * bytes decode into either type. Ints are varints, itemId and itemJson are length-prefixed UTF-8
 * strings, isDropItem is a varint 0 or 1, and itemPos is an embedded Vector3New message.
 */
using System;
using ProtoBuf;

//技能放置道具
namespace ProtoCode
{
  //服务器->客户端
  [Serializable, ProtoContract(Name = @"S2CPutItem")]
  public partial class S2CPutItem : IExtensible
  {
    private int _playerIndex;
    [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
    public int playerIndex
    {
      get { return _playerIndex; }
      set { _playerIndex = value; }
    }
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
    /// <summary>
    /// num is a plain varint, so a count of 3 takes one byte but a negative count would take ten.
    /// </summary>
    [ProtoMember(5, IsRequired = true, Name = @"num", DataFormat = DataFormat.TwosComplement)]
    public int num
    {
      get { return _num; }
      set { _num = value; }
    }
    private bool _isDropItem;
    [ProtoMember(6, IsRequired = true, Name = @"isDropItem", DataFormat = DataFormat.Default)]
    public bool isDropItem
    {
      get { return _isDropItem; }
      set { _isDropItem = value; }
    }
    private string _itemJson;
    /// <summary>
    /// Required strings are always written, so even an empty itemJson adds a tag and a zero length
    /// byte.
    /// </summary>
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
