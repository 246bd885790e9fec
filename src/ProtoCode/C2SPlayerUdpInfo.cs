/*
 * Client-to-server protobuf message with four required fields: two varint integers, a string key
 * and a boolean flag. Every field is written on each send, even a false isReconnect or a zero id.
 */
using System;
using ProtoBuf;

namespace ProtoCode {
	[Serializable]
	[ProtoContract(Name="C2SPlayerUdpInfo")]
	public class C2SPlayerUdpInfo : IExtensible
	{
		private int _roomID;
		
		private int _playerID;
		
		private string _key;
		
		private bool _isReconnect;
		
		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=true, Name="roomID", DataFormat=DataFormat.TwosComplement)]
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
		
		[ProtoMember(2, IsRequired=true, Name="playerID", DataFormat=DataFormat.TwosComplement)]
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
		
		/// <summary>
		/// Sent as a length-delimited UTF-8 string. Its length prefix is a varint, so a key of up
		/// to 127 bytes needs one prefix byte.
		/// </summary>
		[ProtoMember(3, IsRequired=true, Name="key", DataFormat=DataFormat.Default)]
		public string key
		{
			get
			{
				return this._key;
			}
			set
			{
				this._key = value;
			}
		}
		
		/// <summary>
		/// DataFormat.Default encodes a bool as a varint 0 or 1, one byte after the tag.
		/// </summary>
		[ProtoMember(4, IsRequired=true, Name="isReconnect", DataFormat=DataFormat.Default)]
		public bool isReconnect
		{
			get
			{
				return this._isReconnect;
			}
			set
			{
				this._isReconnect = value;
			}
		}
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
