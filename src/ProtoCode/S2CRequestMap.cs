/*
 * Server-to-client protobuf message carrying a map snapshot: a sequence number, a repeated list of
 * S2CMapPlayerInfo, a repeated list of MapItemInfo, and a required nested S2CPoisonRing with a
 * float time. The two lists have only getters and are filled in place by the deserializer. The
 * scalar and nested fields use setters.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace ProtoCode {
	[Serializable]
	[ProtoContract(Name="S2CRequestMap")]
	public class S2CRequestMap : IExtensible
	{
		private int _udpSeqNum;

		private readonly List<S2CMapPlayerInfo> _mapPlayersInfo = new List<S2CMapPlayerInfo>();
		private readonly List<MapItemInfo> _mapItemInfo = new List<MapItemInfo>();

		private S2CPoisonRing _mapPoisonRing;

		private float _mapPoisonRingTime;
		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=true, Name="udpSeqNum", DataFormat=DataFormat.TwosComplement)]
		public int udpSeqNum
		{
			get
			{
				return this._udpSeqNum;
			}
			set
			{
				this._udpSeqNum = value;
			}
		}

		/// <summary>
		/// Not required: when the list is empty, no tag 2 entries are written. Each element is its
		/// own length-delimited entry under tag 2.
		/// </summary>
		[ProtoMember(2, Name="mapPlayersInfo", DataFormat = DataFormat.Default)]
		public List<S2CMapPlayerInfo> mapPlayersInfo
		{
			get { return _mapPlayersInfo; }
		}

		[ProtoMember(3, Name="mapItemInfo", DataFormat = DataFormat.Default)]
		public List<MapItemInfo> mapItemInfo
		{
			get { return _mapItemInfo; }
		}

		[ProtoMember(4, IsRequired=true, Name="mapPoisonRing", DataFormat=DataFormat.Default)]
		public S2CPoisonRing mapPoisonRing
		{
			get { return this._mapPoisonRing; }
			set { this._mapPoisonRing = value; }
		}

		[ProtoMember(5, IsRequired=true, Name="mapPoisonRingTime", DataFormat=DataFormat.FixedSize)]
		public float mapPoisonRingTime
		{
			get { return this._mapPoisonRingTime; }
			set { this._mapPoisonRingTime = value; }
		}
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
