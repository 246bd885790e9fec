/*
 * Protobuf-net message that combines two repeated nested-message lists with a required varint
 * seed.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

//开始加载
namespace ProtoCode
{
  //服务器->客户端
  [Serializable, ProtoContract(Name = @"S2CLoadBegin")]
  public partial class S2CLoadBegin : IExtensible
  {
    /// <summary>
    /// The list is created once and has no setter, so protobuf-net adds decoded PlayerInfo entries
    /// into this instance. Each element goes out as its own field-1 entry, and an empty list writes
    /// nothing.
    /// </summary>
    private readonly List<PlayerInfo> _playerInfo = new List<PlayerInfo>();
    [ProtoMember(1, Name = @"playerInfo", DataFormat = DataFormat.Default)]
    public List<PlayerInfo> playerInfo
    {
      get { return _playerInfo; }
    }

    private int _randomSeed;
    [ProtoMember(2, IsRequired = true, Name = @"randomSeed", DataFormat = DataFormat.TwosComplement)]
    public int randomSeed
    {
      get { return _randomSeed; }
      set { _randomSeed = value; }
    }
    /// <summary>
    /// mapItemInfo works the same way at field 3. A receiver that finds no entries keeps an empty
    /// list, never null.
    /// </summary>
    private readonly List<MapItemInfo> _mapItemInfo = new List<MapItemInfo>();
    [ProtoMember(3, Name = @"mapItemInfo", DataFormat = DataFormat.Default)]
    public List<MapItemInfo> mapItemInfo
    {
      get { return _mapItemInfo; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
