/*
 * Client-to-server protobuf message with a required varint playerID at tag 1 and a required string
 * key at tag 2.
 */
using System;
using ProtoBuf;

namespace ProtoCode {
	[Serializable]
	[ProtoContract(Name="C2SRequestMap")]
	public class C2SRequestMap : IExtensible
	{
		private int _playerID;
		
		private string _key;
		
		private IExtension extensionObject;
		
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
		
		/// <summary>
		/// Written as length-delimited UTF-8. An empty key still produces the tag and a zero length
		/// byte.
		/// </summary>
		[ProtoMember(2, IsRequired=true, Name="key", DataFormat=DataFormat.Default)]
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
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
