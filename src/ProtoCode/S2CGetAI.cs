/*
 * Server-to-client protobuf message holding a repeated list of AIInfo sub-messages at tag 1.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace ProtoCode {
	[Serializable]
	[ProtoContract(Name="S2CGetAI")]
	public class S2CGetAI : IExtensible
	{
		private readonly List<AIInfo> _aiInfo = new List<AIInfo>();
		private IExtension extensionObject;

		public S2CGetAI() {
			
		}
		
 
		/// <summary>
		/// The property has only a getter: protobuf-net appends decoded items to the existing list.
		/// An empty list writes nothing.
		/// </summary>
		[ProtoMember(1, Name="aiInfo", DataFormat = DataFormat.Default)]
		public List<AIInfo> aiInfo
		{
			get { return _aiInfo; }
		}
				
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
	
}
