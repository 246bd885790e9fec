/*
 * Server-to-client protobuf message for a movement start, with six required fields whose tags and
 * encodings match C2SPlayerStartMove. It is listed in S2CPlayerBehaviour and nested in
 * S2CMapPlayerInfo.
 */
using System;
using ProtoBuf;

namespace ProtoCode
{
	[Serializable]
	[ProtoContract(Name="S2CPlayerStartMove")]
	public class S2CPlayerStartMove : IExtensible
	{
		private int _playerIndex;
		
		private int _originPos;
		
		private float _moveEuler;
		
		private float _moveSpeed;
		
		private float _playerEuler;
		
		private int _actionID;
		
		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=true, Name="playerIndex", DataFormat=DataFormat.TwosComplement)]
		public int playerIndex
		{
			get
			{
				return this._playerIndex;
			}
			set
			{
				this._playerIndex = value;
			}
		}

		/// <summary>
		/// With ZigZag, an originPos of -2 becomes varint 3 and 2 becomes varint 4, so signed
		/// positions near zero stay one byte.
		/// </summary>
		[ProtoMember(2, IsRequired=true, Name="originPos", DataFormat=DataFormat.ZigZag)]
		public int originPos
		{
			get
			{
				return this._originPos;
			}
			set
			{
				this._originPos = value;
			}
		}

		[ProtoMember(3, IsRequired=true, Name="moveEuler", DataFormat=DataFormat.FixedSize)]
		public float moveEuler
		{
			get
			{
				return this._moveEuler;
			}
			set
			{
				this._moveEuler = value;
			}
		}
		
		/// <summary>
		/// The three floats use FixedSize. Each takes exactly four bytes plus a one-byte tag, so
		/// together these fields add a constant 15 bytes.
		/// </summary>
		[ProtoMember(4, IsRequired=true, Name="moveSpeed", DataFormat=DataFormat.FixedSize)]
		public float moveSpeed
		{
			get
			{
				return this._moveSpeed;
			}
			set
			{
				this._moveSpeed = value;
			}
		}
		
		[ProtoMember(5, IsRequired=true, Name="playerEuler", DataFormat=DataFormat.FixedSize)]
		public float playerEuler
		{
			get
			{
				return this._playerEuler;
			}
			set
			{
				this._playerEuler = value;
			}
		}
		
		/// <summary>
		/// actionID is a plain varint. Values from 0 to 127 fit in one byte.
		/// </summary>
		[ProtoMember(6, IsRequired=true, Name="actionID", DataFormat=DataFormat.TwosComplement)]
		public int actionID
		{
			get
			{
				return this._actionID;
			}
			set
			{
				this._actionID = value;
			}
		}
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
