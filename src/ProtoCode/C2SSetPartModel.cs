/*
 * Client-to-server protobuf message with a required player index, model id and visibility flag at
 * tags 1 to 3, all written on every send.
 */
using System;
using ProtoBuf;

namespace ProtoCode
{
	[Serializable]
	[ProtoContract(Name = "C2SSetPartModel")]
	public class C2SSetPartModel : IExtensible
	{
		private int _playerIndex;

		private int _modelId;
		
		private bool _show;

		private IExtension extensionObject;

		[ProtoMember(1, IsRequired = true, Name="playerIndex", DataFormat = DataFormat.TwosComplement)]
		public int playerIndex
		{
			get { return this._playerIndex; }
			set { this._playerIndex = value; }
		}

		[ProtoMember(2, IsRequired = true, Name="modelId", DataFormat = DataFormat.TwosComplement)]
		public int modelId
		{
			get { return this._modelId; }
			set { this._modelId = value; }
		}

		/// <summary>
		/// Because it is required, a false show is still written as tag 3 with varint 0 and is not
		/// left out of the message.
		/// </summary>
		[ProtoMember(3, IsRequired = true, Name="show", DataFormat = DataFormat.Default)]
		public bool show
		{
			get { return this._show; }
			set { this._show = value; }
		}

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
		}
	}
}
