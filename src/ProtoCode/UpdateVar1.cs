/*
 * Holds the Prop entries of one update as repeated protobuf tag 1, in the same shape as
 * S2CUpProps.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

// Updatekey.PlayerProp: changed properties
namespace ProtoCode
{
  // Nested message (element of other messages)
  [Serializable, ProtoContract(Name = @"UpdateVar1")]
  public partial class UpdateVar1 : IExtensible
  {
    /// <summary>
    /// The list is never null. An update with no props decodes to an empty list.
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
