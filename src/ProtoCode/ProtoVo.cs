/*
 * Defines protobuf-net message contracts, mostly in C2S and S2C classes that share a suffix; the
 * library reads and writes them by reflecting over the ProtoContract and ProtoMember attributes.
 * Each property maps to a numbered protobuf field. Ints use plain varint encoding, while strings
 * and nested messages are length-delimited. Repeated fields are get-only lists that
 * deserialization fills in place. Every class implements IExtensible through a lazily created
 * extension object, so fields the contract does not declare are kept and written back out rather
 * than dropped. None of the classes holds logic or shared state: callers set properties and pass
 * the instance to a serializer, or read back the properties of one the serializer built.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
namespace ProtoCode
{
    /// <summary>
    /// Only field numbers and wire types reach the wire, while the Name strings serve schema
    /// output. Renaming a property is therefore harmless, but renumbering a ProtoMember breaks
    /// every peer. Because all four ints are required, they are written even when zero, so a fresh
    /// instance serializes to 08 00 10 00 18 00 20 00, which is eight bytes.
    /// </summary>
    [ProtoContract(Name=@"S2CGetPlayerBattlesInfo")]
    [System.Serializable]
    public class S2CGetPlayerBattlesInfo : IExtensible
    {
        		
        /// <summary>
        /// Backing fields start at zero, and that is also what a decoded message that lacks the
        /// field leaves in them.
        /// </summary>
        private int _sumRoundNum;
        private int _winNum;
        private int _killNum;
        private int _maxKillNum;
    		/// <summary>
    		/// Stays null until the serializer meets an unknown field or GetExtensionObject is
    		/// called with createIfMissing true. Every class below repeats this same pattern.
    		/// </summary>
    		private IExtension extensionObject;

    			
        /// <summary>
        /// TwosComplement is plain varint. A value of 300 goes out as key 08 followed by AC 02. Any
        /// negative int takes ten bytes, because it is sign-extended to 64 bits before encoding.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name=@"sumRoundNum", DataFormat = DataFormat.TwosComplement)]
        public int sumRoundNum
        {
            get { return _sumRoundNum; }
            set { _sumRoundNum = value; }
        }
        [ProtoMember(2, IsRequired = true, Name=@"winNum", DataFormat = DataFormat.TwosComplement)]
        public int winNum
        {
            get { return _winNum; }
            set { _winNum = value; }
        }
        [ProtoMember(3, IsRequired = true, Name=@"killNum", DataFormat = DataFormat.TwosComplement)]
        public int killNum
        {
            get { return _killNum; }
            set { _killNum = value; }
        }
        /// <summary>
        /// Field 4 as a varint gives key (4 &lt;&lt; 3) | 0 = 0x20. Keys stay one byte for field
        /// numbers up to 15.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name=@"maxKillNum", DataFormat = DataFormat.TwosComplement)]
        public int maxKillNum
        {
            get { return _maxKillNum; }
            set { _maxKillNum = value; }
        }
        				/// <summary>
        				/// Explicit interface implementation, so the method is reachable only
        				/// through IExtensible. Passing the field by ref lets
        				/// Extensible.GetExtensionObject store a newly created extension back into
        				/// extensionObject, so later calls reuse it.
        				/// </summary>
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// Declares no fields, so an instance with no extension data serializes to zero bytes. The
    /// payload cannot identify itself; the receiver has to know the type from outside these bytes.
    /// </summary>
    [ProtoContract(Name=@"C2SGetHeadIconInfo")]
    [System.Serializable]
    public class C2SGetHeadIconInfo : IExtensible
    {
    		/// <summary>
    		/// Even with no declared fields, any fields that arrive are still captured here and
    		/// re-emitted on serialization.
    		/// </summary>
    		private IExtension extensionObject;

    			
    		
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// Reply carrying a repeated list of HeadIconInfo messages. An empty list writes nothing, so an
    /// empty reply is also zero bytes long.
    /// </summary>
    [ProtoContract(Name=@"S2CGetHeadIconInfo")]
    [System.Serializable]
    public class S2CGetHeadIconInfo : IExtensible
    {
    		private IExtension extensionObject;
    	
        /// <summary>
        /// Readonly and exposed without a setter, so protobuf-net adds decoded items to this
        /// existing list. Merging into an instance that already holds items appends to it rather
        /// than replacing it.
        /// </summary>
        private readonly List<HeadIconInfo> _headIconInfos = new List<HeadIconInfo>();

    			
        /// <summary>
        /// Not required, and repeated: each element is written as its own entry with key 0A, then a
        /// varint byte length, then the HeadIconInfo bytes. Three icons give three such entries.
        /// </summary>
        [ProtoMember(1, Name=@"headIconInfos", DataFormat = DataFormat.Default)]
        public List<HeadIconInfo> headIconInfos
        {
            get { return _headIconInfos; }
        }
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// Carries a single required string.
    /// </summary>
    [ProtoContract(Name=@"C2SChangeHeadIcon")]
    [System.Serializable]
    public class C2SChangeHeadIcon : IExtensible
    {
        		
        private string _itemID;
    		private IExtension extensionObject;

    			
        /// <summary>
        /// A string is length-delimited: the key is (1 &lt;&lt; 3) | 2 = 0A, then a varint byte
        /// count, then the UTF-8 bytes. So "ab" becomes 0A 02 61 62, and the count covers bytes,
        /// not characters.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name=@"itemID", DataFormat = DataFormat.Default)]
        public string itemID
        {
            get { return _itemID; }
            set { _itemID = value; }
        }
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// Field-less, like C2SGetHeadIconInfo, so it serializes to zero bytes unless extension data is
    /// present.
    /// </summary>
    [ProtoContract(Name=@"S2CChangeHeadIcon")]
    [System.Serializable]
    public class S2CChangeHeadIcon : IExtensible
    {
    		private IExtension extensionObject;

    			
    		
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// Same empty shape as C2SGetHeadIconInfo; only the class differs.
    /// </summary>
    [ProtoContract(Name=@"C2SGetHeadFrameInfo")]
    [System.Serializable]
    public class C2SGetHeadFrameInfo : IExtensible
    {
    		private IExtension extensionObject;

    			
    		
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// Mirrors S2CGetHeadIconInfo, but the list holds HeadFrameInfo messages.
    /// </summary>
    [ProtoContract(Name=@"S2CGetHeadFrameInfo")]
    [System.Serializable]
    public class S2CGetHeadFrameInfo : IExtensible
    {
    		private IExtension extensionObject;
    	
        /// <summary>
        /// Filled in place by the deserializer, the same way as _headIconInfos; reusing an instance
        /// for another decode appends to what it already holds.
        /// </summary>
        private readonly List<HeadFrameInfo> _headFrameInfos = new List<HeadFrameInfo>();

    			
        [ProtoMember(1, Name=@"headFrameInfos", DataFormat = DataFormat.Default)]
        public List<HeadFrameInfo> headFrameInfos
        {
            get { return _headFrameInfos; }
        }
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// Same layout as C2SChangeHeadIcon: one required string at field 1, encoded as 0A, length,
    /// bytes.
    /// </summary>
    [ProtoContract(Name=@"C2SChangeHeadFrame")]
    [System.Serializable]
    public class C2SChangeHeadFrame : IExtensible
    {
        		
        private string _itemID;
    		private IExtension extensionObject;

    			
        [ProtoMember(1, IsRequired = true, Name=@"itemID", DataFormat = DataFormat.Default)]
        public string itemID
        {
            get { return _itemID; }
            set { _itemID = value; }
        }
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// Field-less like the other empty messages in this file.
    /// </summary>
    [ProtoContract(Name=@"S2CChangeHeadFrame")]
    [System.Serializable]
    public class S2CChangeHeadFrame : IExtensible
    {
    		private IExtension extensionObject;

    			
    		
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// Single required int at field 1.
    /// </summary>
    [ProtoContract(Name=@"C2STaskInfo")]
    [System.Serializable]
    public class C2STaskInfo : IExtensible
    {
        		
        private int _type;
    		private IExtension extensionObject;

    			
        /// <summary>
        /// Because the field is required, a type of 0 still goes out as 08 00 and is never omitted.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name=@"type", DataFormat = DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// Mixes two required ints with two repeated fields. The ints are always written, while the
    /// lists are written only when they hold items.
    /// </summary>
    [ProtoContract(Name=@"S2CTaskInfo")]
    [System.Serializable]
    public class S2CTaskInfo : IExtensible
    {
        		
        private int _type;
        private int _activityCount;
    		private IExtension extensionObject;
    	
        /// <summary>
        /// Filled in place when decoding; the list is never replaced, because the property has no
        /// setter.
        /// </summary>
        private readonly List<int> _boxIDs = new List<int>();

        	
        private readonly List<TaskInfo> _taskInfos = new List<TaskInfo>();

    			
        [ProtoMember(1, IsRequired = true, Name=@"type", DataFormat = DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }
        [ProtoMember(2, IsRequired = true, Name=@"activityCount", DataFormat = DataFormat.TwosComplement)]
        public int activityCount
        {
            get { return _activityCount; }
            set { _activityCount = value; }
        }
        /// <summary>
        /// IsPacked is not set, so each int carries its own key (3 &lt;&lt; 3 = 0x18). Box IDs 3
        /// and 5 become 18 03 18 05, with no shared length prefix.
        /// </summary>
        [ProtoMember(3, Name=@"boxIDs", DataFormat = DataFormat.TwosComplement)]
        public List<int> boxIDs
        {
            get { return _boxIDs; }
        }
        	/// <summary>
        	/// Field 4 is length-delimited, so every TaskInfo is written as 22, then its byte
        	/// length, then its bytes.
        	/// </summary>
        	[ProtoMember(4, Name=@"taskInfos", DataFormat = DataFormat.Default)]
        public List<TaskInfo> taskInfos
        {
            get { return _taskInfos; }
        }
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// Two required ints. A type of 1 with an id of 7 encodes as 08 01 10 07.
    /// </summary>
    [ProtoContract(Name=@"C2SGetReward")]
    [System.Serializable]
    public class C2SGetReward : IExtensible
    {
        		
        private int _type;
        private int _id;
    		private IExtension extensionObject;

    			
        [ProtoMember(1, IsRequired = true, Name=@"type", DataFormat = DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }
        /// <summary>
        /// Field 2 as a varint uses key (2 &lt;&lt; 3) | 0 = 0x10.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name=@"id", DataFormat = DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// Carries only field 1, the type, and none of the id sent in C2SGetReward.
    /// </summary>
    [ProtoContract(Name=@"S2CGetReward")]
    [System.Serializable]
    public class S2CGetReward : IExtensible
    {
        		
        private int _type;
    		private IExtension extensionObject;

    			
        [ProtoMember(1, IsRequired = true, Name=@"type", DataFormat = DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// Pairs a required int with a required string. A serverID of 2 and a three-byte string encode
    /// as 08 02 12 03, followed by the three string bytes.
    /// </summary>
    [ProtoContract(Name=@"C2SChangeServerID")]
    [System.Serializable]
    public class C2SChangeServerID : IExtensible
    {
        		
        private int _serverID;
        private string _photonStr;
    		private IExtension extensionObject;

    			
        [ProtoMember(1, IsRequired = true, Name=@"serverID", DataFormat = DataFormat.TwosComplement)]
        public int serverID
        {
            get { return _serverID; }
            set { _serverID = value; }
        }
        /// <summary>
        /// String at field 2 uses key (2 &lt;&lt; 3) | 2 = 0x12.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name=@"photonStr", DataFormat = DataFormat.Default)]
        public string photonStr
        {
            get { return _photonStr; }
            set { _photonStr = value; }
        }
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// photonStr sits at field 1 here but at field 2 in C2SChangeServerID, so code that relays
    /// between the two must copy by property, not by tag.
    /// </summary>
    [ProtoContract(Name=@"S2CChangeServerID")]
    [System.Serializable]
    public class S2CChangeServerID : IExtensible
    {
        		
        private string _photonStr;
    		private IExtension extensionObject;

    			
        [ProtoMember(1, IsRequired = true, Name=@"photonStr", DataFormat = DataFormat.Default)]
        public string photonStr
        {
            get { return _photonStr; }
            set { _photonStr = value; }
        }
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// Single required int, encoded exactly like C2STaskInfo.type.
    /// </summary>
    [ProtoContract(Name=@"C2SGetCurrentRank")]
    [System.Serializable]
    public class C2SGetCurrentRank : IExtensible
    {
        		
        private int _type;
    		private IExtension extensionObject;

    			
        [ProtoMember(1, IsRequired = true, Name=@"type", DataFormat = DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// Holds a required int plus an unpacked repeated int list.
    /// </summary>
    [ProtoContract(Name=@"S2CGetCurrentRank")]
    [System.Serializable]
    public class S2CGetCurrentRank : IExtensible
    {
        		
        private int _type;
    		private IExtension extensionObject;
    	
        /// <summary>
        /// Order is preserved: items are appended in the order their entries appear on the wire.
        /// </summary>
        private readonly List<int> _rank = new List<int>();

    			
        [ProtoMember(1, IsRequired = true, Name=@"type", DataFormat = DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }
        /// <summary>
        /// Each entry is written as key 10 plus a varint. A type of 1 with ranks 4 and 9 gives 08
        /// 01 10 04 10 09.
        /// </summary>
        [ProtoMember(2, Name=@"rank", DataFormat = DataFormat.TwosComplement)]
        public List<int> rank
        {
            get { return _rank; }
        }
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// Four required counters at fields 1 to 4, all always written. A fresh instance therefore
    /// encodes to eight bytes, the same as S2CGetPlayerBattlesInfo.
    /// </summary>
    [ProtoContract(Name=@"S2CGetRankRedPoint")]
    [System.Serializable]
    public class S2CGetRankRedPoint : IExtensible
    {
        		
        private int _todayEat;
        private int _todaykill;
        private int _weekEat;
        private int _weekKill;
    		private IExtension extensionObject;

    			
        [ProtoMember(1, IsRequired = true, Name=@"todayEat", DataFormat = DataFormat.TwosComplement)]
        public int todayEat
        {
            get { return _todayEat; }
            set { _todayEat = value; }
        }
        /// <summary>
        /// The property name todaykill is spelled with a lowercase k, unlike weekKill. The wire
        /// uses only field number 2, so the spelling affects code and schema text only.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name=@"todaykill", DataFormat = DataFormat.TwosComplement)]
        public int todaykill
        {
            get { return _todaykill; }
            set { _todaykill = value; }
        }
        [ProtoMember(3, IsRequired = true, Name=@"weekEat", DataFormat = DataFormat.TwosComplement)]
        public int weekEat
        {
            get { return _weekEat; }
            set { _weekEat = value; }
        }
        [ProtoMember(4, IsRequired = true, Name=@"weekKill", DataFormat = DataFormat.TwosComplement)]
        public int weekKill
        {
            get { return _weekKill; }
            set { _weekKill = value; }
        }
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// Field-less, like the other empty messages.
    /// </summary>
    [ProtoContract(Name=@"C2SBuyVitality")]
    [System.Serializable]
    public class C2SBuyVitality : IExtensible
    {
    		private IExtension extensionObject;

    			
    		
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// Four required ints at fields 1 to 4. hasBuyCount, nextCostSc and nextGotVit use the same
    /// numbers as in S2CQueryVitality, but vitality is field 1 here and field 11 there.
    /// </summary>
    [ProtoContract(Name=@"S2CBuyVitality")]
    [System.Serializable]
    public class S2CBuyVitality : IExtensible
    {
        		
        private int _vitality;
        private int _hasBuyCount;
        private int _nextCostSc;
        private int _nextGotVit;
    		private IExtension extensionObject;

    			
        [ProtoMember(1, IsRequired = true, Name=@"vitality", DataFormat = DataFormat.TwosComplement)]
        public int vitality
        {
            get { return _vitality; }
            set { _vitality = value; }
        }
        [ProtoMember(2, IsRequired = true, Name=@"hasBuyCount", DataFormat = DataFormat.TwosComplement)]
        public int hasBuyCount
        {
            get { return _hasBuyCount; }
            set { _hasBuyCount = value; }
        }
        [ProtoMember(3, IsRequired = true, Name=@"nextCostSc", DataFormat = DataFormat.TwosComplement)]
        public int nextCostSc
        {
            get { return _nextCostSc; }
            set { _nextCostSc = value; }
        }
        [ProtoMember(4, IsRequired = true, Name=@"nextGotVit", DataFormat = DataFormat.TwosComplement)]
        public int nextGotVit
        {
            get { return _nextGotVit; }
            set { _nextGotVit = value; }
        }
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    [ProtoContract(Name=@"C2SQueryVitality")]
    [System.Serializable]
    public class C2SQueryVitality : IExtensible
    {
    		private IExtension extensionObject;

    			
    		
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// Eleven required ints, all written on every serialization even when zero. A fresh instance
    /// therefore takes 22 bytes: one key byte and one zero byte per field.
    /// </summary>
    [ProtoContract(Name=@"S2CQueryVitality")]
    [System.Serializable]
    public class S2CQueryVitality : IExtensible
    {
        		
        private int _maxCanBuyCount;
        private int _hasBuyCount;
        private int _nextCostSc;
        private int _nextGotVit;
        private int _vitRecoveryTime;
        private int _vitRecoveryPoint;
        private int _vitMaxValue;
        private int _gameConsumeVit;
        private int _adSeeCount;
        private int _remVitRocTime;
        private int _vitality;
    		private IExtension extensionObject;

    			
        [ProtoMember(1, IsRequired = true, Name=@"maxCanBuyCount", DataFormat = DataFormat.TwosComplement)]
        public int maxCanBuyCount
        {
            get { return _maxCanBuyCount; }
            set { _maxCanBuyCount = value; }
        }
        [ProtoMember(2, IsRequired = true, Name=@"hasBuyCount", DataFormat = DataFormat.TwosComplement)]
        public int hasBuyCount
        {
            get { return _hasBuyCount; }
            set { _hasBuyCount = value; }
        }
        [ProtoMember(3, IsRequired = true, Name=@"nextCostSc", DataFormat = DataFormat.TwosComplement)]
        public int nextCostSc
        {
            get { return _nextCostSc; }
            set { _nextCostSc = value; }
        }
        [ProtoMember(4, IsRequired = true, Name=@"nextGotVit", DataFormat = DataFormat.TwosComplement)]
        public int nextGotVit
        {
            get { return _nextGotVit; }
            set { _nextGotVit = value; }
        }
        [ProtoMember(5, IsRequired = true, Name=@"vitRecoveryTime", DataFormat = DataFormat.TwosComplement)]
        public int vitRecoveryTime
        {
            get { return _vitRecoveryTime; }
            set { _vitRecoveryTime = value; }
        }
        [ProtoMember(6, IsRequired = true, Name=@"vitRecoveryPoint", DataFormat = DataFormat.TwosComplement)]
        public int vitRecoveryPoint
        {
            get { return _vitRecoveryPoint; }
            set { _vitRecoveryPoint = value; }
        }
        [ProtoMember(7, IsRequired = true, Name=@"vitMaxValue", DataFormat = DataFormat.TwosComplement)]
        public int vitMaxValue
        {
            get { return _vitMaxValue; }
            set { _vitMaxValue = value; }
        }
        [ProtoMember(8, IsRequired = true, Name=@"gameConsumeVit", DataFormat = DataFormat.TwosComplement)]
        public int gameConsumeVit
        {
            get { return _gameConsumeVit; }
            set { _gameConsumeVit = value; }
        }
        [ProtoMember(9, IsRequired = true, Name=@"adSeeCount", DataFormat = DataFormat.TwosComplement)]
        public int adSeeCount
        {
            get { return _adSeeCount; }
            set { _adSeeCount = value; }
        }
        /// <summary>
        /// Field 10 uses key (10 &lt;&lt; 3) | 0 = 0x50. Its value still fits a one-byte key
        /// because the field number is at most 15.
        /// </summary>
        [ProtoMember(10, IsRequired = true, Name=@"remVitRocTime", DataFormat = DataFormat.TwosComplement)]
        public int remVitRocTime
        {
            get { return _remVitRocTime; }
            set { _remVitRocTime = value; }
        }
        /// <summary>
        /// Field 11 uses key 0x58. Adding a field numbered 16 or higher would need a two-byte key.
        /// </summary>
        [ProtoMember(11, IsRequired = true, Name=@"vitality", DataFormat = DataFormat.TwosComplement)]
        public int vitality
        {
            get { return _vitality; }
            set { _vitality = value; }
        }
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// Holds only one required int, so a value of 5 encodes as 08 05.
    /// </summary>
    [ProtoContract(Name=@"S2CUpVit")]
    [System.Serializable]
    public class S2CUpVit : IExtensible
    {
        		
        private int _vit;
    		private IExtension extensionObject;

    			
        [ProtoMember(1, IsRequired = true, Name=@"vit", DataFormat = DataFormat.TwosComplement)]
        public int vit
        {
            get { return _vit; }
            set { _vit = value; }
        }
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// Single required int at field 1.
    /// </summary>
    [ProtoContract(Name=@"C2SOpenPieceBox")]
    [System.Serializable]
    public class C2SOpenPieceBox : IExtensible
    {
        		
        private int _boxID;
    		private IExtension extensionObject;

    			
        [ProtoMember(1, IsRequired = true, Name=@"boxID", DataFormat = DataFormat.TwosComplement)]
        public int boxID
        {
            get { return _boxID; }
            set { _boxID = value; }
        }
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// Holds one nested BoxData message at field 1, written as key 0A, its byte length, then its
    /// bytes.
    /// </summary>
    [ProtoContract(Name=@"S2COpenPieceBox")]
    [System.Serializable]
    public class S2COpenPieceBox : IExtensible
    {
        		
        private BoxData _boxData;
    		private IExtension extensionObject;

    			
        /// <summary>
        /// Unlike the list fields, this property has a setter, so the deserializer assigns the
        /// decoded BoxData to it.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name=@"boxData", DataFormat = DataFormat.Default)]
        public BoxData boxData
        {
            get { return _boxData; }
            set { _boxData = value; }
        }
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// A repeated ItemData list, the same element type used by C2SSellTattoos.
    /// </summary>
    [ProtoContract(Name=@"S2CItemDataSend")]
    [System.Serializable]
    public class S2CItemDataSend : IExtensible
    {
    		private IExtension extensionObject;
    	
        /// <summary>
        /// Appended to in place when decoding, like the other get-only lists.
        /// </summary>
        private readonly List<ItemData> _item = new List<ItemData>();

    			
        [ProtoMember(1, Name=@"item", DataFormat = DataFormat.Default)]
        public List<ItemData> item
        {
            get { return _item; }
        }
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// Field-less, like the other empty messages.
    /// </summary>
    [ProtoContract(Name=@"C2SPieceBoxQuery")]
    [System.Serializable]
    public class C2SPieceBoxQuery : IExtensible
    {
    		private IExtension extensionObject;

    			
    		
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// Repeated counterpart of S2COpenPieceBox.boxData: the same BoxData type, but as a list, so
    /// zero or many boxes can arrive.
    /// </summary>
    [ProtoContract(Name=@"S2CPieceBoxQuery")]
    [System.Serializable]
    public class S2CPieceBoxQuery : IExtensible
    {
    		private IExtension extensionObject;
    	
        private readonly List<BoxData> _boxData = new List<BoxData>();

    			
        [ProtoMember(1, Name=@"boxData", DataFormat = DataFormat.Default)]
        public List<BoxData> boxData
        {
            get { return _boxData; }
        }
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// Field-less, like the other empty messages.
    /// </summary>
    [ProtoContract(Name=@"C2SGetTattooInfo")]
    [System.Serializable]
    public class C2SGetTattooInfo : IExtensible
    {
    		private IExtension extensionObject;

    			
    		
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// Repeated TattooInfo list at field 1, each item written as 0A, length, bytes.
    /// </summary>
    [ProtoContract(Name=@"S2CGetTattooInfo")]
    [System.Serializable]
    public class S2CGetTattooInfo : IExtensible
    {
    		private IExtension extensionObject;
    	
    	
        private readonly List<TattooInfo> _tattooInfo = new List<TattooInfo>();

    			
        [ProtoMember(1, Name=@"tattooInfo", DataFormat = DataFormat.Default)]
        public List<TattooInfo> tattooInfo
        {
            get { return _tattooInfo; }
        }
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// One required string, encoded like C2SChangeHeadIcon.itemID.
    /// </summary>
    [ProtoContract(Name=@"C2SSellOneTattoo")]
    [System.Serializable]
    public class C2SSellOneTattoo : IExtensible
    {
        		
        private string _tattoodId;
    		private IExtension extensionObject;

    			
        /// <summary>
        /// The wire name tattoodId keeps that spelling as it stands, but only field number 1
        /// matters to the encoding.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name=@"tattoodId", DataFormat = DataFormat.Default)]
        public string tattoodId
        {
            get { return _tattoodId; }
            set { _tattoodId = value; }
        }
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// One required int, always written, so a value of 0 still appears as 08 00.
    /// </summary>
    [ProtoContract(Name=@"S2CSellOneTattoo")]
    [System.Serializable]
    public class S2CSellOneTattoo : IExtensible
    {
        		
        private int _tattooPiece;
    		private IExtension extensionObject;

    			
        [ProtoMember(1, IsRequired = true, Name=@"tattooPiece", DataFormat = DataFormat.TwosComplement)]
        public int tattooPiece
        {
            get { return _tattooPiece; }
            set { _tattooPiece = value; }
        }
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    
    			
    /// <summary>
    /// Sends a list of ItemData messages. An empty list encodes to zero bytes, exactly like the
    /// field-less messages, so a receiver cannot tell an empty list from a message that carries no
    /// field.
    /// </summary>
    [ProtoContract(Name=@"C2SSellTattoos")]
    [System.Serializable]
    public class C2SSellTattoos : IExtensible
    {
    		private IExtension extensionObject;
    	
        /// <summary>
        /// Callers add items to this list; the property offers no way to replace it.
        /// </summary>
        private readonly List<ItemData> _tattoos = new List<ItemData>();

    			
        [ProtoMember(1, Name=@"tattoos", DataFormat = DataFormat.Default)]
        public List<ItemData> tattoos
        {
            get { return _tattoos; }
        }
        				IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
