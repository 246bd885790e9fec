using System;
using ProtoBuf;

// One change in S2CUpdateInfo
namespace ProtoCode
{
  // Nested message (element of other messages)
  [Serializable, ProtoContract(Name = @"UpdateInfo")]
  public partial class UpdateInfo : IExtensible
  {
    /// <summary>
    /// An Updatekey value; it says which member of var is set.
    /// </summary>
    private int _type;
    [ProtoMember(1, IsRequired = true, Name = @"type", DataFormat = DataFormat.TwosComplement)]
    public int type
    {
      get { return _type; }
      set { _type = value; }
    }
    private UpdateVar _var;
    [ProtoMember(2, IsRequired = true, Name = @"var", DataFormat = DataFormat.Default)]
    public UpdateVar var
    {
      get { return _var; }
      set { _var = value; }
    }
    /// <summary>
    /// This keeps unknown fields through a round trip.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
