/*
 * Client-to-server protobuf message with no declared fields. An instance serializes to zero bytes
 * unless extension data was kept.
 */
using System;
using ProtoBuf;

namespace ProtoCode
{
	[Serializable]
	[ProtoContract(Name="C2SRequestRoom")]
	public class C2SRequestRoom : IExtensible
	{
		
		private IExtension extensionObject;
		
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
