/*
 * A protobuf-net message that pairs a required string, id, in field 1 with a required integer,
 * count, in field 2. Both are plain stored properties, so a count of zero or less, or an id nobody
 * recognises, is not rejected here and must be dealt with by whoever processes the message.
 */
using System;
using ProtoBuf;

#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"C2SSellItem")]
    public partial class C2SSellItem : global::ProtoBuf.IExtensible
    {
        public C2SSellItem() {}
        
        private string _id;
        /// <summary>
        /// The id is encoded as a length-prefixed UTF-8 string.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string id
        {
            get { return _id; }
            set { _id = value; }
        }
        private int _count;
        /// <summary>
        /// The count is written even when it is 0, and a negative count takes ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int count
        {
            get { return _count; }
            set { _count = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Unknown fields survive a round trip through this store.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
