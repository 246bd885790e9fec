/*
 * Server-to-client protobuf message with a single required varint id at tag 1. A zero id is still
 * written.
 */
using System;
using ProtoBuf;

namespace ProtoCode
{
	[Serializable]
	[ProtoContract(Name="S2COpenAirDrop")]
	public class S2COpenAirDrop : IExtensible
	{
		
		private int _id;

		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=true, Name="id", DataFormat=DataFormat.TwosComplement)]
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
		/// Holds fields this contract does not declare, so they are not lost on a round trip.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
