using System;
using System.Collections.Generic;
using ProtoBuf;

// Enter the game with a role
namespace ProtoCode
{
  // Server -> client
  [Serializable, ProtoContract(Name = @"S2CEnterGame")]
  public partial class S2CEnterGame : IExtensible
  {
    /// <summary>
    /// The role's items; the client keys them by itemID.
    /// </summary>
    private readonly List<ItemInfo> _item = new List<ItemInfo>();
    [ProtoMember(1, Name = @"item", DataFormat = DataFormat.Default)]
    public List<ItemInfo> item
    {
      get { return _item; }
    }
    private bool _isAcceptActivity;
    [ProtoMember(2, IsRequired = true, Name = @"isAcceptActivity", DataFormat = DataFormat.Default)]
    public bool isAcceptActivity
    {
      get { return _isAcceptActivity; }
      set { _isAcceptActivity = value; }
    }
    /// <summary>
    /// This keeps unknown fields through a round trip.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
