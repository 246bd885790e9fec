using System;
using ProtoBuf;

// Box entry of S2COpenPieceBox and S2CPieceBoxQuery
namespace ProtoCode
{
  // Nested message (element of other messages)
  [Serializable, ProtoContract(Name = @"BoxData")]
  public partial class BoxData : IExtensible
  {
    /// <summary>
    /// Key of the box data table.
    /// </summary>
    private int _boxID;
    [ProtoMember(1, IsRequired = true, Name = @"boxID", DataFormat = DataFormat.TwosComplement)]
    public int boxID
    {
      get { return _boxID; }
      set { _boxID = value; }
    }
    /// <summary>
    /// Seconds left before a free box (boxType 1) opens.
    /// </summary>
    private int _remTime;
    [ProtoMember(2, IsRequired = true, Name = @"remTime", DataFormat = DataFormat.TwosComplement)]
    public int remTime
    {
      get { return _remTime; }
      set { _remTime = value; }
    }
    private int _boxType;
    [ProtoMember(3, IsRequired = true, Name = @"boxType", DataFormat = DataFormat.TwosComplement)]
    public int boxType
    {
      get { return _boxType; }
      set { _boxType = value; }
    }
    /// <summary>
    /// This keeps unknown fields through a round trip.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
