/*
 * Server-to-client protobuf message describing one player's state on the map: index, hp, kill
 * count, a repeated list of items, a repeated list of props, and the latest movement. The movement
 * state pairs an integer lastMoveMessage and a float time with optional nested start-move and
 * stop-move messages, either of which may be absent. It appears as an element of
 * S2CRequestMap.mapPlayersInfo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace ProtoCode
{
	
	
	[Serializable]
	[ProtoContract(Name = "S2CMapPlayerInfo")]
	public class S2CMapPlayerInfo : IExtensible
	{
		// 玩家ID
		private int _playerIndex;

		private int _hp;

		/// <summary>
		/// Readonly and created up front, so callers and the deserializer always work on a non-null
		/// list. Decoded entries are appended to it.
		/// </summary>
		private readonly List<PlayerItemInfo> _item = new List<PlayerItemInfo>();
		
		private readonly List<S2CPlayerProp> _prop = new List<S2CPlayerProp>();

		private int _lastMoveMessage;

		private S2CPlayerStartMove _startMove;

		private S2CPlayerStopMove _stopMove;

		private float _lastMoveMessageTime;

		private int _killCount;

		private IExtension extensionObject;

		[ProtoMember(1, IsRequired = true, Name="playerIndex", DataFormat = DataFormat.TwosComplement)]
		public int playerIndex
		{
			get { return this._playerIndex; }
			set { this._playerIndex = value; }
		}

		[ProtoMember(2, IsRequired = true, Name="hp", DataFormat = DataFormat.TwosComplement)]
		public int hp
		{
			get { return this._hp; }
			set { this._hp = value; }
		}

		[ProtoMember(3, Name = "item", DataFormat = DataFormat.Default)]
		public List<PlayerItemInfo> item
		{
			get { return this._item; }
		}

		[ProtoMember(4, Name = "prop", DataFormat = DataFormat.Default)]
		public List<S2CPlayerProp> prop
		{
			get { return this._prop; }
		}

		[ProtoMember(5, IsRequired = true, Name="lastMoveMessage", DataFormat = DataFormat.TwosComplement)]
		public int lastMoveMessage
		{
			get { return this._lastMoveMessage; }
			set { this._lastMoveMessage = value; }
		}

		/// <summary>
		/// Optional: when startMove is null the field is left out of the message, and a reader that
		/// finds no tag 6 keeps null. stopMove at tag 7 behaves the same way.
		/// </summary>
		[ProtoMember(6, IsRequired = false, Name = "startMove", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public S2CPlayerStartMove startMove
		{
			get { return this._startMove; }
			set { this._startMove = value; }
		}

		[ProtoMember(7, IsRequired = false, Name = "stopMove", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public S2CPlayerStopMove stopMove
		{
			get { return this._stopMove; }
			set { this._stopMove = value; }
		}

		/// <summary>
		/// A FixedSize float, always four bytes after the tag, and written even when it is 0.
		/// </summary>
		[ProtoMember(8, IsRequired = true, Name="lastMoveMessageTime", DataFormat = DataFormat.FixedSize)]
		public float lastMoveMessageTime
		{
			get { return this._lastMoveMessageTime; }
			set { this._lastMoveMessageTime = value; }
		}

		[ProtoMember(9, IsRequired = true, Name="killCount", DataFormat = DataFormat.TwosComplement)]
		public int killCount
		{
			get { return this._killCount; }
			set { this._killCount = value; }
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
