/*
 * Server-to-client protobuf message with no declared fields, so its body is empty apart from any
 * kept extension data.
 */
using System;
using ProtoBuf;

namespace ProtoCode
{
	[Serializable]
	[ProtoContract(Name="S2CRoomOver")]
	public class S2CRoomOver : IExtensible
	{
		
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
