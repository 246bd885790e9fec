/*
 * A protobuf-net message that pairs two required integers: id in field 1 and op in field 2. The
 * class gives op values no meaning, so whatever codes the two sides agree on pass through
 * unchanged.
 */
using System;
using ProtoBuf;

#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"C2SOpFriendInvites")]
    public partial class C2SOpFriendInvites : global::ProtoBuf.IExtensible
    {
        public C2SOpFriendInvites() {}
        
        private int _id;
        /// <summary>
        /// The id is written even when it is 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private int _op;
        /// <summary>
        /// The op is a plain varint; any range check on it belongs to the code that handles the
        /// message.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"op", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int op
        {
            get { return _op; }
            set { _op = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Keeps unknown fields across a read and a write.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
