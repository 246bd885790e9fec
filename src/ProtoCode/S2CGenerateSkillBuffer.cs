/*
 * Server-to-client protobuf message with the same five tags and encodings as
 * C2SGenerateSkillBuffer, so bytes written by one class read into the other field for field. All
 * fields are required and are written even at their defaults.
 */
using System;
using ProtoBuf;

namespace ProtoCode
{
	[Serializable]
	[ProtoContract(Name = "S2CGenerateSkillBuffer")]
	public class S2CGenerateSkillBuffer : IExtensible
	{
		// 玩家ID
		private int _playerIndex;

		private int _buffID;

		// 发送者人的ID
		private int _senderID;

		private int _skillID;

		private string _nickName;

		private IExtension extensionObject;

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

		[ProtoMember(3, IsRequired = true, Name="senderID", DataFormat = DataFormat.TwosComplement)]
		public int senderID
		{
			get { return this._senderID; }
			set { this._senderID = value; }
		}

		[ProtoMember(4, IsRequired = true, Name="skillID", DataFormat = DataFormat.TwosComplement)]
		public int skillID
		{
			get { return this._skillID; }
			set { this._skillID = value; }
		}

		/// <summary>
		/// nickName at tag 5 is a length-delimited UTF-8 string. The four integers before it are
		/// plain varints, which cost ten bytes each when negative.
		/// </summary>
		[ProtoMember(5, IsRequired = true, Name = "nickName", DataFormat = DataFormat.Default)]
		public string nickName
		{
			get { return this._nickName; }
			set { this._nickName = value; }
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
