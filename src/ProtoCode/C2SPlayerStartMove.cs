/*
 * Client-to-server protobuf message for a movement start: two integers, three floats and an action
 * integer, all required. Its tags and encodings match S2CPlayerStartMove field for field, so the
 * two classes read each other's bytes.
 */
using System;
using BM;
using ProtoBuf;
using ProtoCode;
using UnityEngine;

namespace ProtoCode
{
	[Serializable]
	[ProtoContract(Name="C2SPlayerStartMove")]
	public class C2SPlayerStartMove : IExtensible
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
		/// ZigZag keeps negative positions small on the wire. -3 encodes as 5 and 3 as 6, each a
		/// single byte, while TwosComplement would spend ten bytes on -3.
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

		/// <summary>
		/// FixedSize writes the float as four raw bytes under wire type fixed32.
		/// </summary>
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
		/// moveSpeed and playerEuler use the same four-byte encoding, so the three floats together
		/// always add 15 bytes, including their one-byte tags.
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
