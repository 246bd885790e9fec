using System;
using ProtoBuf;

// Show or hide a model part
namespace ProtoCode
{
  // Server -> client
  [Serializable, ProtoContract(Name = @"S2CSetPartModel")]
  public partial class S2CSetPartModel : IExtensible
  {
    /// <summary>
    /// Same tags and types as C2SSetPartModel, so the server can forward the payload bytes as they are.
    /// </summary>
    private int _playerIndex;
    [ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
    public int playerIndex
    {
      get { return _playerIndex; }
      set { _playerIndex = value; }
    }
    /// <summary>
    /// A PartModel value; 1 is the parachute.
    /// </summary>
    private int _modelId;
    [ProtoMember(2, IsRequired = true, Name = @"modelId", DataFormat = DataFormat.TwosComplement)]
    public int modelId
    {
      get { return _modelId; }
      set { _modelId = value; }
    }
    private bool _show;
    [ProtoMember(3, IsRequired = true, Name = @"show", DataFormat = DataFormat.Default)]
    public bool show
    {
      get { return _show; }
      set { _show = value; }
    }
    /// <summary>
    /// This keeps unknown fields through a round trip.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
