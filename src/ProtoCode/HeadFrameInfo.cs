/*
 * One entry of a head-frame list, made of an item id string and a state int, both required on tags
 * 1 and 2. It is decoded as an element embedded inside a larger message.
 */
using System;
using ProtoBuf;

// Head frame entry of S2CGetHeadFrameInfo
namespace ProtoCode
{
  // Nested message (element of other messages)
  [Serializable, ProtoContract(Name = @"HeadFrameInfo")]
  public partial class HeadFrameInfo : IExtensible
  {
    private string _itemID;
    [ProtoMember(1, IsRequired = true, Name = @"itemID", DataFormat = DataFormat.Default)]
    public string itemID
    {
      get { return _itemID; }
      set { _itemID = value; }
    }
    /// <summary>
    /// 1 unlocked.
    /// </summary>
    private int _state;
    /// <summary>
    /// state is a plain varint, so the unlocked value 1 takes a single byte on the wire.
    /// </summary>
    [ProtoMember(2, IsRequired = true, Name = @"state", DataFormat = DataFormat.TwosComplement)]
    public int state
    {
      get { return _state; }
      set { _state = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
