/*
 * A single role property as an index and value pair, both required ints on tags 1 and 2. The index
 * is a position in RoleInfo.props, so a pair such as index 2 with value 500 refers to the entry at
 * position 2 of that list.
 */
using System;
using ProtoBuf;

// One role property
namespace ProtoCode
{
  // Nested message (element of other messages)
  [Serializable, ProtoContract(Name = @"Prop")]
  public partial class Prop : IExtensible
  {
    /// <summary>
    /// Index into RoleInfo.props.
    /// </summary>
    private int _index;
    [ProtoMember(1, IsRequired = true, Name = @"index", DataFormat = DataFormat.TwosComplement)]
    public int index
    {
      get { return _index; }
      set { _index = value; }
    }
    private int _value;
    [ProtoMember(2, IsRequired = true, Name = @"value", DataFormat = DataFormat.TwosComplement)]
    public int value
    {
      get { return _value; }
      set { _value = value; }
    }
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
