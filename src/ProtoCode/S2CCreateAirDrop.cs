/*
 * Server-to-client protobuf message pairing a varint id with a nested S2CPutItem message.
 */
using System;
using ProtoBuf;

namespace ProtoCode
{
	[Serializable]
	[ProtoContract(Name = "S2CCreateAirDrop")]
	public class S2CCreateAirDrop : IExtensible
	{
		// 空投ID
		private int _id;

		private S2CPutItem _item;

		private IExtension extensionObject;

		[ProtoMember(1, IsRequired = true, Name="id", DataFormat = DataFormat.TwosComplement)]
		public int id
		{
			get { return this._id; }
			set { this._id = value; }
		}

		/// <summary>
		/// The nested item goes on the wire as a length-delimited sub-message under tag 2, laid out
		/// by S2CPutItem's own contract.
		/// </summary>
		[ProtoMember(2, IsRequired = true, Name="item", DataFormat = DataFormat.Default)]
		public S2CPutItem item
		{
			get { return this._item; }
			set { this._item = value; }
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
