/*
 * Server-to-client protobuf message with a required player index and buff id, laid out like
 * C2SRemoveSkillBuffer.
 */
using System;
using ProtoBuf;

namespace ProtoCode
{
	[Serializable]
	[ProtoContract(Name = "S2CRemoveSkillBuffer")]
	public class S2CRemoveSkillBuffer : IExtensible
	{
		private int _playerIndex;

		private int _buffID;

		private IExtension extensionObject;

		/// <summary>
		/// Both fields are always written. A message with index 0 and buff 0 is still four bytes:
		/// two tags and two one-byte varints.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name="playerIndex", DataFormat = DataFormat.TwosComplement)]
		public int playerIndex
		{
			get { return this._playerIndex; }
			set { this._playerIndex = value; }
		}

		[ProtoMember(2, IsRequired = true, Name="buffID", DataFormat = DataFormat.TwosComplement)]
		public int buffID
		{
			get { return this._buffID; }
			set { this._buffID = value; }
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
