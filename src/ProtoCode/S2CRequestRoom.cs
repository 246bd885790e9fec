/*
 * Server-to-client protobuf message that wraps a single required S2CGetRoom sub-message at tag 1.
 * It is written length-delimited using S2CGetRoom's own contract.
 */
using System;
using ProtoBuf;

namespace ProtoCode
{
	[Serializable]
	[ProtoContract(Name="S2CRequestRoom")]
	public class S2CRequestRoom : IExtensible
	{
		
		private S2CGetRoom _roomInfo;
		
		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=true, Name="roomInfo", DataFormat=DataFormat.Default)]
		public S2CGetRoom roomInfo
		{
			get
			{
				return this._roomInfo;
			}
			set
			{
				this._roomInfo = value;
			}
		}
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
