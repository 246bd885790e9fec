/*
 * Sends the client a list of PlayerView entries as repeated protobuf tag 1. An empty list writes
 * nothing.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

// Positions of the players in view
namespace ProtoCode
{
  // Server -> client
  [Serializable, ProtoContract(Name = @"S2CPlayerView")]
  public partial class S2CPlayerView : IExtensible
  {
    /// <summary>
    /// The list is readonly and has no setter. Protobuf-net fills it with Add during
    /// deserialization, so it is never null.
    /// </summary>
    private readonly List<PlayerView> _viewList = new List<PlayerView>();
    [ProtoMember(1, Name = @"viewList", DataFormat = DataFormat.Default)]
    public List<PlayerView> viewList
    {
      get { return _viewList; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
