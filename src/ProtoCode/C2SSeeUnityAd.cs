using System;
using ProtoBuf;

// Ad started
namespace ProtoCode
{
  // Client -> server
  [Serializable, ProtoContract(Name = @"C2SSeeUnityAd")]
  public partial class C2SSeeUnityAd : IExtensible
  {
    /// <summary>
    /// Ad placement: 0 store, 1/4 result, 2 title, 3 vitality, 5 diamond.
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
