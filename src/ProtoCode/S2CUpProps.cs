/*
 * Pushes a batch of Prop entries to the client as repeated protobuf tag 1.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

// Role properties push
namespace ProtoCode
{
  // Server -> client
  [Serializable, ProtoContract(Name = @"S2CUpProps")]
  public partial class S2CUpProps : IExtensible
  {
    /// <summary>
    /// The list is filled by Add during deserialization. It has no setter, so it is never replaced
    /// or null.
    /// </summary>
    private readonly List<Prop> _prop = new List<Prop>();
    [ProtoMember(1, Name = @"prop", DataFormat = DataFormat.Default)]
    public List<Prop> prop
    {
      get { return _prop; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
