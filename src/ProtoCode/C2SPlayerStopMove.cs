/*
 * Client-to-server protobuf message with a required player index and a required stop position,
 * laid out tag for tag like S2CPlayerStopMove.
 */
using System;
using BM;
using ProtoBuf;
using ProtoCode;
using UnityEngine;

namespace ProtoCode
{
	[Serializable]
	[ProtoContract(Name="C2SPlayerStopMove")]
	public class C2SPlayerStopMove : IExtensible
	{
		private int _playerIndex;
		
		private int _stopPos;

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
		/// With ZigZag, a stopPos of -1 goes out as varint 1 and a stopPos of 1 as varint 2.
		/// Negative positions therefore cost no more bytes than positive ones.
		/// </summary>
		[ProtoMember(2, IsRequired=true, Name="stopPos", DataFormat=DataFormat.ZigZag)]
		public int stopPos
		{
			get
			{
				return this._stopPos;
			}
			set
			{
				this._stopPos = value;
			}
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
