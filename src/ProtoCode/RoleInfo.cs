using System;
using System.Collections.Generic;
using ProtoBuf;

// Role record
namespace ProtoCode
{
  // Nested message (element of other messages)
  [Serializable, ProtoContract(Name = @"RoleInfo")]
  public partial class RoleInfo : IExtensible
  {
    private int _roleID;
    [ProtoMember(1, IsRequired = true, Name = @"roleID", DataFormat = DataFormat.TwosComplement)]
    public int roleID
    {
      get { return _roleID; }
      set { _roleID = value; }
    }
    private string _nickName;
    [ProtoMember(2, IsRequired = true, Name = @"nickName", DataFormat = DataFormat.Default)]
    public string nickName
    {
      get { return _nickName; }
      set { _nickName = value; }
    }
    /// <summary>
    /// Item id of the equipped hero model.
    /// </summary>
    private string _modelID;
    [ProtoMember(3, IsRequired = true, Name = @"modelID", DataFormat = DataFormat.Default)]
    public string modelID
    {
      get { return _modelID; }
      set { _modelID = value; }
    }
    private string _headIcon;
    [ProtoMember(4, IsRequired = true, Name = @"headIcon", DataFormat = DataFormat.Default)]
    public string headIcon
    {
      get { return _headIcon; }
      set { _headIcon = value; }
    }
    private string _headFrame;
    [ProtoMember(5, IsRequired = true, Name = @"headFrame", DataFormat = DataFormat.Default)]
    public string headFrame
    {
      get { return _headFrame; }
      set { _headFrame = value; }
    }
    /// <summary>
    /// Indexed by EnumPlayerPropKey: 0 level, 1 exp, 2 gold, 3 diamonds; needs at least four entries.
    /// </summary>
    private readonly List<int> _props = new List<int>();
    [ProtoMember(6, Name = @"props", DataFormat = DataFormat.TwosComplement)]
    public List<int> props
    {
      get { return _props; }
    }
    /// <summary>
    /// The spelling is the one the client code reads.
    /// </summary>
    private int _vatality;
    [ProtoMember(7, IsRequired = true, Name = @"vatality", DataFormat = DataFormat.TwosComplement)]
    public int vatality
    {
      get { return _vatality; }
      set { _vatality = value; }
    }
    /// <summary>
    /// This keeps unknown fields through a round trip.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
