using System;
using ProtoBuf;

// Payload of one UpdateInfo
namespace ProtoCode
{
  // Nested message (element of other messages)
  [Serializable, ProtoContract(Name = @"UpdateVar")]
  public partial class UpdateVar : IExtensible
  {
    /// <summary>
    /// Only the member named by UpdateInfo.type is set; tags follow the var number (no var2 is used).
    /// </summary>
    private UpdateVar1 _var1;
    [ProtoMember(1, IsRequired = false, Name = @"var1", DataFormat = DataFormat.Default)]
    public UpdateVar1 var1
    {
      get { return _var1; }
      set { _var1 = value; }
    }
    private UpdateVar3 _var3;
    [ProtoMember(3, IsRequired = false, Name = @"var3", DataFormat = DataFormat.Default)]
    public UpdateVar3 var3
    {
      get { return _var3; }
      set { _var3 = value; }
    }
    private UpdateVar4 _var4;
    [ProtoMember(4, IsRequired = false, Name = @"var4", DataFormat = DataFormat.Default)]
    public UpdateVar4 var4
    {
      get { return _var4; }
      set { _var4 = value; }
    }
    /// <summary>
    /// This keeps unknown fields through a round trip.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
