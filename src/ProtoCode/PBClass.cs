/*
 * Defines protobuf-net message contracts: plain classes whose private fields sit behind public
 * properties, with ProtoMember tags that fix each field's wire number and encoding. The serializer
 * finds these members by reflection, so the classes have no logic of their own and need no call
 * order. Some messages nest others: AIInfo embeds PlayerInfo, and MapItemInfo embeds Vector3New,
 * each as a length-prefixed sub-message. Every class also keeps an extension store where
 * protobuf-net puts fields it does not recognize, so data written with a newer schema survives a
 * read-then-write round trip.
 */
using System;
using ProtoBuf;

namespace ProtoCode
{
	/// <summary>
	/// The Name in ProtoContract is the message name used when a .proto schema is generated from
	/// these types; it does not change the binary layout.
	/// </summary>
	[Serializable, ProtoContract(Name=@"Mail")]
	public class Mail : IExtensible
	{
		private int _id;
		/// <summary>
		/// Only tag 1 goes on the wire, not the property name, so renumbering or reusing a tag
		/// breaks reading of data written earlier. IsRequired makes protobuf-net write the field
		/// even when it holds the default 0.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = DataFormat.TwosComplement)]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
		private string _title;
		/// <summary>
		/// Strings with DataFormat.Default are written as UTF-8 bytes after a length prefix.
		/// </summary>
		[ProtoMember(2, IsRequired = true, Name=@"title", DataFormat = DataFormat.Default)]
		public string title
		{
			get { return _title; }
			set { _title = value; }
		}
		private int _remainTime;
		/// <summary>
		/// TwosComplement is a plain varint: values 0 to 127 take one byte, and any negative int
		/// takes ten bytes.
		/// </summary>
		[ProtoMember(3, IsRequired = true, Name=@"remainTime", DataFormat = DataFormat.TwosComplement)]
		public int remainTime
		{
			get { return _remainTime; }
			set { _remainTime = value; }
		}
		private int _beforeTime;
		[ProtoMember(4, IsRequired = true, Name=@"beforeTime", DataFormat = DataFormat.TwosComplement)]
		public int beforeTime
		{
			get { return _beforeTime; }
			set { _beforeTime = value; }
		}
		private bool _isRead;
		[ProtoMember(5, IsRequired = true, Name=@"isRead", DataFormat = DataFormat.Default)]
		public bool isRead
		{
			get { return _isRead; }
			set { _isRead = value; }
		}
		private bool _isHaveReward;
		/// <summary>
		/// A bool is written as a varint 0 or 1, so with IsRequired it always costs two bytes: one
		/// tag byte and one value byte.
		/// </summary>
		[ProtoMember(6, IsRequired = true, Name = @"isHaveReward", DataFormat = DataFormat.Default)]
		public bool isHaveReward
		{
			get { return _isHaveReward; }
			set { _isHaveReward = value; }
		}
		private int _recordCount;
		[ProtoMember(7, IsRequired = true, Name=@"recordCount", DataFormat = DataFormat.TwosComplement)]
		public int recordCount
		{
			get { return _recordCount; }
			set { _recordCount = value; }
		}
		/// <summary>
		/// Stays null until GetExtensionObject is called with createIfMissing true, for example
		/// when deserialization meets an unknown tag.
		/// </summary>
		private IExtension extensionObject;

		/// <summary>
		/// This is an explicit interface implementation, so it can only be reached through
		/// IExtensible. The Extensible helper creates the store lazily through the ref parameter.
		/// </summary>
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[Serializable, ProtoContract(Name=@"Vector3New")]
	public class Vector3New : IExtensible
	{
		private float _x;
		/// <summary>
		/// FixedSize floats always take four bytes. A full Vector3New body is therefore 15 bytes:
		/// three fields, each with one tag byte plus four data bytes.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name=@"x", DataFormat = DataFormat.FixedSize)]
		public float x
		{
			get { return _x; }
			set { _x = value; }
		}
		private float _y;
		[ProtoMember(2, IsRequired = true, Name=@"y", DataFormat = DataFormat.FixedSize)]
		public float y
		{
			get { return _y; }
			set { _y = value; }
		}
		private float _z;
		[ProtoMember(3, IsRequired = true, Name=@"z", DataFormat = DataFormat.FixedSize)]
		public float z
		{
			get { return _z; }
			set { _z = value; }
		}
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Has the same float layout as Vector3New with a fourth component, so its body is 20 bytes.
	/// </summary>
	[Serializable, ProtoContract(Name=@"QuaternionNew")]
	public class QuaternionNew : IExtensible
	{
		private float _x;
		[ProtoMember(1, IsRequired = true, Name=@"x", DataFormat = DataFormat.FixedSize)]
		public float x
		{
			get { return _x; }
			set { _x = value; }
		}
		private float _y;
		[ProtoMember(2, IsRequired = true, Name=@"y", DataFormat = DataFormat.FixedSize)]
		public float y
		{
			get { return _y; }
			set { _y = value; }
		}
		private float _z;
		[ProtoMember(3, IsRequired = true, Name=@"z", DataFormat = DataFormat.FixedSize)]
		public float z
		{
			get { return _z; }
			set { _z = value; }
		}
		private float _w;
		[ProtoMember(4, IsRequired = true, Name=@"w", DataFormat = DataFormat.FixedSize)]
		public float w
		{
			get { return _w; }
			set { _w = value; }
		}
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[Serializable, ProtoContract(Name=@"Vector3XZ")]
	public class Vector3XZ : IExtensible
	{
		private uint _x;
		/// <summary>
		/// Unsigned varint: 5 encodes as one byte, and 300 encodes as two bytes (0xAC 0x02).
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name=@"x", DataFormat = DataFormat.TwosComplement)]
		public uint x
		{
			get { return _x; }
			set { _x = value; }
		}
		private uint _z;
		[ProtoMember(2, IsRequired = true, Name=@"z", DataFormat = DataFormat.TwosComplement)]
		public uint z
		{
			get { return _z; }
			set { _z = value; }
		}
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[Serializable, ProtoContract(Name=@"EulerY")]
	public class EulerY : IExtensible
	{
		/// <summary>
		/// The message carries this single float, so its body is a fixed five bytes.
		/// </summary>
		private float _y;
		[ProtoMember(1, IsRequired = true, Name=@"y", DataFormat = DataFormat.FixedSize)]
		public float y
		{
			get { return _y; }
			set { _y = value; }
		}
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[Serializable, ProtoContract(Name=@"Vector3Cell")]
	public class Vector3Cell : IExtensible
	{
		private uint _xy;
		/// <summary>
		/// A single unsigned varint: values below 128 use one byte, and the largest uint uses five.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name = @"xy", DataFormat = DataFormat.TwosComplement)]
		public uint xy
		{
			get { return _xy; }
			set { _xy = value; }
		}
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[Serializable, ProtoContract(Name = @"PlayerInfo")]
	public class PlayerInfo : IExtensible
	{
		private int _playerIndex;
		/// <summary>
		/// Read and written under the same tag and format as PlayerView.playerIndex, so an index
		/// copied between the two keeps its encoding.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name=@"playerIndex", DataFormat = DataFormat.TwosComplement)]
		public int playerIndex
		{
			get { return _playerIndex; }
			set { _playerIndex = value; }
		}
		private int _roleID;
		[ProtoMember(2, IsRequired = true, Name=@"roleID", DataFormat = DataFormat.TwosComplement)]
		public int roleID
		{
			get { return _roleID; }
			set { _roleID = value; }
		}
		private string _nickName;
		[ProtoMember(3, IsRequired = true, Name=@"nickName", DataFormat = DataFormat.Default)]
		public string nickName
		{
			get { return _nickName; }
			set { _nickName = value; }
		}
		private string _modelID;
		[ProtoMember(4, IsRequired = true, Name=@"modelID", DataFormat = DataFormat.Default)]
		public string modelID
		{
			get { return _modelID; }
			set { _modelID = value; }
		}
		private string _headIcon;
		[ProtoMember(5, IsRequired = true, Name=@"headIcon", DataFormat = DataFormat.Default)]
		public string headIcon
		{
			get { return _headIcon; }
			set { _headIcon = value; }
		}
		private string _headFrame;
		[ProtoMember(6, IsRequired = true, Name=@"headFrame", DataFormat = DataFormat.Default)]
		public string headFrame
		{
			get { return _headFrame; }
			set { _headFrame = value; }
		}
		private bool _isAI;
		/// <summary>
		/// With IsRequired, false is still written, so a reader can tell it apart from a missing
		/// field.
		/// </summary>
		[ProtoMember(7, IsRequired = true, Name=@"isAI", DataFormat = DataFormat.Default)]
		public bool isAI
		{
			get { return _isAI; }
			set { _isAI = value; }
		}
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[Serializable, ProtoContract(Name = @"AIInfo")]
	public class AIInfo : IExtensible
	{
		private ProtoCode.PlayerInfo _playerInfo;
		/// <summary>
		/// A contract-typed member with DataFormat.Default is written as a length-prefixed
		/// sub-message under tag 1, with PlayerInfo's own tags inside it.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name=@"playerInfo", DataFormat = DataFormat.Default)]
		public ProtoCode.PlayerInfo playerInfo
		{
			get { return _playerInfo; }
			set { _playerInfo = value; }
		}
		private int _playerPos;
		/// <summary>
		/// ZigZag maps -1 to 1, 1 to 2 and -2 to 3, so small negative values stay one byte. Writer
		/// and reader must agree on the format: a zigzag-written 1 read as TwosComplement comes
		/// back as 2.
		/// </summary>
		[ProtoMember(2, IsRequired = true, Name = @"playerPos", DataFormat = DataFormat.ZigZag)]
		public int playerPos
		{
			get { return _playerPos; }
			set { _playerPos = value; }
		}
		private float _playerEuler;
		/// <summary>
		/// A float stored directly instead of an EulerY sub-message, so it costs five bytes with no
		/// length prefix.
		/// </summary>
		[ProtoMember(3, IsRequired = true, Name = @"playerEuler", DataFormat = DataFormat.FixedSize)]
		public float playerEuler
		{
			get { return _playerEuler; }
			set { _playerEuler = value; }
		}
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[Serializable, ProtoContract(Name = @"MapItemInfo")]
	public class MapItemInfo : IExtensible
	{
		private int _id;
		[ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
		private string _itemId;
		[ProtoMember(2, IsRequired = true, Name = @"itemId", DataFormat = DataFormat.Default)]
		public string itemId
		{
			get { return _itemId; }
			set { _itemId = value; }
		}
		private int _count;
		[ProtoMember(3, IsRequired = true, Name = @"count", DataFormat = DataFormat.TwosComplement)]
		public int count
		{
			get { return _count; }
			set { _count = value; }
		}
		private ProtoCode.Vector3New _pos;
		/// <summary>
		/// Nested Vector3New under tag 4. Its 15-byte body follows a one-byte length, making 17
		/// bytes in all.
		/// </summary>
		[ProtoMember(4, IsRequired = true, Name = @"pos", DataFormat = DataFormat.Default)]
		public ProtoCode.Vector3New pos
		{
			get { return _pos; }
			set { _pos = value; }
		}
		private string _itemJson;
		/// <summary>
		/// protobuf-net treats this as an opaque string and does not parse the JSON. Any structure
		/// inside it is read by other code.
		/// </summary>
		[ProtoMember(5, IsRequired = true, Name = @"itemJson", DataFormat = DataFormat.Default)]
		public string itemJson
		{
			get { return _itemJson; }
			set { _itemJson = value; }
		}
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[Serializable, ProtoContract(Name = @"PlayerItemInfo")]
	public class PlayerItemInfo : IExtensible
	{
		private string _itemId;
		[ProtoMember(1, IsRequired = true, Name = @"itemId", DataFormat = DataFormat.Default)]
		public string itemId
		{
			get { return _itemId; }
			set { _itemId = value; }
		}
		private int _count;
		[ProtoMember(2, IsRequired = true, Name = @"count", DataFormat = DataFormat.TwosComplement)]
		public int count
		{
			get { return _count; }
			set { _count = value; }
		}
		private int _pos;
		/// <summary>
		/// This pos is a plain TwosComplement varint, not ZigZag as in PlayerView.playerPos, so -1
		/// here costs ten bytes.
		/// </summary>
		[ProtoMember(3, IsRequired = true, Name = @"pos", DataFormat = DataFormat.TwosComplement)]
		public int pos
		{
			get { return _pos; }
			set { _pos = value; }
		}
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[Serializable, ProtoContract(Name = @"PlayerView")]
	public class PlayerView : IExtensible
	{
		private int _playerIndex;
		[ProtoMember(1, IsRequired = true, Name = @"playerIndex", DataFormat = DataFormat.TwosComplement)]
		public int playerIndex
		{
			get { return _playerIndex; }
			set { _playerIndex = value; }
		}
		private int _playerPos;
		/// <summary>
		/// Uses the same ZigZag format as AIInfo.playerPos, so the same position value produces
		/// identical bytes in both messages.
		/// </summary>
		[ProtoMember(2, IsRequired = true, Name = @"playerPos", DataFormat = DataFormat.ZigZag)]
		public int playerPos
		{
			get { return _playerPos; }
			set { _playerPos = value; }
		}
		/// <summary>
		/// Holds unknown fields for round-tripping, like the store in every other contract in this
		/// namespace.
		/// </summary>
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
