/*
 * Server-to-client protobuf message that batches movement updates: a repeated list of start-move
 * sub-messages at tag 1 and a repeated list of stop-move sub-messages at tag 2.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace ProtoCode {
	[Serializable]
	[ProtoContract(Name="S2CPlayerBehaviour")]
	public class S2CPlayerBehaviour : IExtensible
	{

		private readonly List<S2CPlayerStartMove> _playerStartMove = new List<S2CPlayerStartMove>();
		private IExtension extensionObject;

		public S2CPlayerBehaviour() {
			
		}
		
 
		[ProtoMember(1, Name="playerStartMove", DataFormat = DataFormat.Default)]
		public List<S2CPlayerStartMove> playerStartMove
		{
			get { return _playerStartMove; }
		}
				
		
 
		/// <summary>
		/// Declared next to its property rather than with the other fields, but initialized the
		/// same way. protobuf-net fills it through the getter.
		/// </summary>
		private readonly List<S2CPlayerStopMove> _playerStopMove = new List<S2CPlayerStopMove>();
		[ProtoMember(2, Name="playerStopMove", DataFormat = DataFormat.Default)]
		public List<S2CPlayerStopMove> playerStopMove
		{
			get { return _playerStopMove; }
		}
				
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
