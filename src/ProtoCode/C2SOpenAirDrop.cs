/*
 * Client-to-server protobuf message with two required varint integers: airdropID at tag 1 and id
 * at tag 2.
 */
using System;
using ProtoBuf;

namespace ProtoCode
{
	[Serializable]
	[ProtoContract(Name="C2SOpenAirDrop")]
	public class C2SOpenAirDrop : IExtensible
	{
		private int _airdropID;
		private int _id;
		private IExtension extensionObject;

		[ProtoMember(1, IsRequired=true, Name="airdropID", DataFormat=DataFormat.TwosComplement)]
		public int airdropID
		{
			get
			{
				return this._airdropID;
			}
			set
			{
				this._airdropID = value;
			}
		}

		[ProtoMember(2, IsRequired=true, Name="id", DataFormat=DataFormat.TwosComplement)]
		public int id
		{
			get
			{
				return this._id;
			}
			set
			{
				this._id = value;
			}
		}
		/// <summary>
		/// Creates the extension store lazily when createIfMissing is true. Fields that this
		/// contract does not declare are kept there.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
