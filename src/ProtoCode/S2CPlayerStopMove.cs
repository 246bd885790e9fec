/*
 * Server-to-client protobuf message with a required player index and stop position, matching
 * C2SPlayerStopMove tag for tag. It is listed in S2CPlayerBehaviour and nested in
 * S2CMapPlayerInfo.
 */
using System;
using ProtoBuf;

namespace ProtoCode
{
	[Serializable]
	[ProtoContract(Name="S2CPlayerStopMove")]
	public class S2CPlayerStopMove : IExtensible
	{
		private int _playerIndex;
		
		private int _stopPos;
		
		private IExtension extensionObject;
		
		[ProtoMember(1, IsRequired=true, Name="playerIndex", DataFormat=DataFormat.TwosComplement)]
		public int playerIndex
		{
			get
			{
				return this._playerIndex;
			}
			set
			{
				this._playerIndex = value;
			}
		}
		
		/// <summary>
		/// ZigZag keeps negative stop positions as short as positive ones.
		/// </summary>
		[ProtoMember(2, IsRequired=true, Name="stopPos", DataFormat=DataFormat.ZigZag)]
		public int stopPos
		{
			get
			{
				return this._stopPos;
			}
			set
			{
				this._stopPos = value;
			}
		}
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
