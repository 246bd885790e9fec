/*
 * Wraps a list of UpdateInfo entries as repeated protobuf tag 1. The entries decode in the order
 * they were sent.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

// Batch of role and item changes
namespace ProtoCode
{
  // Server -> client
  [Serializable, ProtoContract(Name = @"S2CUpdateInfo")]
  public partial class S2CUpdateInfo : IExtensible
  {
    /// <summary>
    /// The list is readonly and never null. An empty batch sends no bytes for this field.
    /// </summary>
    private readonly List<UpdateInfo> _list = new List<UpdateInfo>();
    [ProtoMember(1, Name = @"list", DataFormat = DataFormat.Default)]
    public List<UpdateInfo> list
    {
      get { return _list; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
