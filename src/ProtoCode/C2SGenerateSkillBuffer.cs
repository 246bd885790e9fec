/*
 * Client-to-server protobuf message with five required fields: four varint integers and a
 * length-delimited string. protobuf-net reads and writes the public properties by tag number. The
 * explicit IExtensible member keeps any fields this contract does not declare.
 */
using System;
using ProtoBuf;

namespace ProtoCode
{
	[Serializable]
	[ProtoContract(Name = "C2SGenerateSkillBuffer")]
	public class C2SGenerateSkillBuffer : IExtensible
	{
		private int _playerIndex;

		private int _buffID;

		private int _senderID;

		private int _skillID;

		private string _nickName;

		private IExtension extensionObject;

		/// <summary>
		/// Tags 1 to 5 fix the wire layout, so renumbering breaks messages exchanged with the other
		/// side. IsRequired makes protobuf-net write a field even when it holds 0.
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
		/// nickName is written as a length-delimited UTF-8 string under tag 5.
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
