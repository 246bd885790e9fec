/*
 * A protobuf-net message with a single required integer, id, in field 1, reached through a plain
 * get/set property. Its wire shape matches the other messages here that carry only an integer id;
 * only the contract name differs.
 */
using System;
using ProtoBuf;

#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"C2SDeleteFriend")]
    public partial class C2SDeleteFriend : global::ProtoBuf.IExtensible
    {
        public C2SDeleteFriend() {}
        
        private int _id;
        /// <summary>
        /// The id is written even at 0, and a negative value takes ten bytes in TwosComplement
        /// varint form.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Holds unrecognised fields so that they round-trip.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
