using System;
using ProtoBuf;

// Ad watched to the end
namespace ProtoCode
{
  // Client -> server
  [Serializable, ProtoContract(Name = @"C2SSeeUnityAdFinish")]
  public partial class C2SSeeUnityAdFinish : IExtensible
  {
    /// <summary>
    /// Same placement codes as C2SSeeUnityAd.
    /// </summary>
    private int _type;
    [ProtoMember(1, IsRequired = true, Name = @"type", DataFormat = DataFormat.TwosComplement)]
    public int type
    {
      get { return _type; }
      set { _type = value; }
    }
    /// <summary>
    /// This keeps unknown fields through a round trip.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
