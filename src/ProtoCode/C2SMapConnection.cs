/*
 * Client-to-server protobuf message with three required integer fields at tags 1 to 3, each
 * encoded as a plain varint.
 */
using System;
using ProtoBuf;

namespace ProtoCode
{
	[Serializable]
	[ProtoContract(Name="C2SMapConnection")]
	public class C2SMapConnection : IExtensible
	{

		private int _playerID;

		private int _roomID;
		
		private int _connectionFlag;
		
		private IExtension extensionObject;
		

		/// <summary>
		/// With TwosComplement, a negative value is written as a ten-byte varint. Small
		/// non-negative ids take one or two bytes.
		/// </summary>
		[ProtoMember(1, IsRequired=true, Name="playerID", DataFormat=DataFormat.TwosComplement)]
		public int playerID
		{
			get
			{
				return this._playerID;
			}
			set
			{
				this._playerID = value;
			}
		}

		[ProtoMember(2, IsRequired=true, Name="roomID", DataFormat=DataFormat.TwosComplement)]
		public int roomID
		{
			get
			{
				return this._roomID;
			}
			set
			{
				this._roomID = value;
			}
		}
		
		[ProtoMember(3, IsRequired=true, Name="connectionFlag", DataFormat=DataFormat.TwosComplement)]
		public int connectionFlag
		{
			get
			{
				return this._connectionFlag;
			}
			set
			{
				this._connectionFlag = value;
			}
		}
		/// <summary>
		/// Returns the store for unknown fields, so they survive a deserialize and reserialize
		/// round trip.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
