using System;
using ProtoBuf;

// Poison ring phase
namespace ProtoCode
{
  // Server -> client
  [Serializable, ProtoContract(Name = @"S2CPoisonRing")]
  public partial class S2CPoisonRing : IExtensible
  {
    /// <summary>
    /// Phase number, 1 to total.
    /// </summary>
    private int _id;
    [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    private int _total;
    [ProtoMember(2, IsRequired = true, Name = @"total", DataFormat = DataFormat.TwosComplement)]
    public int total
    {
      get { return _total; }
      set { _total = value; }
    }
    /// <summary>
    /// Centre of the current ring; only x and z are used.
    /// </summary>
    private Vector3New _bigPos;
    [ProtoMember(3, IsRequired = true, Name = @"bigPos", DataFormat = DataFormat.Default)]
    public Vector3New bigPos
    {
      get { return _bigPos; }
      set { _bigPos = value; }
    }
    /// <summary>
    /// Centre of the next ring.
    /// </summary>
    private Vector3New _smallPos;
    [ProtoMember(4, IsRequired = true, Name = @"smallPos", DataFormat = DataFormat.Default)]
    public Vector3New smallPos
    {
      get { return _smallPos; }
      set { _smallPos = value; }
    }
    /// <summary>
    /// World-unit radius of the current ring; an int because SmallMap.SetRingDot takes ints.
    /// </summary>
    private int _radius;
    [ProtoMember(5, IsRequired = true, Name = @"radius", DataFormat = DataFormat.TwosComplement)]
    public int radius
    {
      get { return _radius; }
      set { _radius = value; }
    }
    private int _nextRadius;
    [ProtoMember(6, IsRequired = true, Name = @"nextRadius", DataFormat = DataFormat.TwosComplement)]
    public int nextRadius
    {
      get { return _nextRadius; }
      set { _nextRadius = value; }
    }
    /// <summary>
    /// Seconds before the ring starts to move.
    /// </summary>
    private int _motionlessTime;
    [ProtoMember(7, IsRequired = true, Name = @"motionlessTime", DataFormat = DataFormat.TwosComplement)]
    public int motionlessTime
    {
      get { return _motionlessTime; }
      set { _motionlessTime = value; }
    }
    /// <summary>
    /// Seconds the move and the shrink take.
    /// </summary>
    private float _mobileTime;
    [ProtoMember(8, IsRequired = true, Name = @"mobileTime", DataFormat = DataFormat.FixedSize)]
    public float mobileTime
    {
      get { return _mobileTime; }
      set { _mobileTime = value; }
    }
    /// <summary>
    /// Seconds between two poison hits outside the ring.
    /// </summary>
    private float _hurtTime;
    [ProtoMember(9, IsRequired = true, Name = @"hurtTime", DataFormat = DataFormat.FixedSize)]
    public float hurtTime
    {
      get { return _hurtTime; }
      set { _hurtTime = value; }
    }
    private int _hurtValue;
    [ProtoMember(10, IsRequired = true, Name = @"hurtValue", DataFormat = DataFormat.TwosComplement)]
    public int hurtValue
    {
      get { return _hurtValue; }
      set { _hurtValue = value; }
    }
    private int _airdropID;
    [ProtoMember(11, IsRequired = true, Name = @"airdropID", DataFormat = DataFormat.TwosComplement)]
    public int airdropID
    {
      get { return _airdropID; }
      set { _airdropID = value; }
    }
    /// <summary>
    /// Airdrop points: server x/y/z, y being the map's depth (AirDropManager swaps y and z).
    /// </summary>
    private Vector3New _airdropPos;
    [ProtoMember(12, IsRequired = true, Name = @"airdropPos", DataFormat = DataFormat.Default)]
    public Vector3New airdropPos
    {
      get { return _airdropPos; }
      set { _airdropPos = value; }
    }
    private Vector3New _startFlyPos;
    [ProtoMember(13, IsRequired = true, Name = @"startFlyPos", DataFormat = DataFormat.Default)]
    public Vector3New startFlyPos
    {
      get { return _startFlyPos; }
      set { _startFlyPos = value; }
    }
    private Vector3New _endFlyPos;
    [ProtoMember(14, IsRequired = true, Name = @"endFlyPos", DataFormat = DataFormat.Default)]
    public Vector3New endFlyPos
    {
      get { return _endFlyPos; }
      set { _endFlyPos = value; }
    }
    /// <summary>
    /// This keeps unknown fields through a round trip.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
  }
}
