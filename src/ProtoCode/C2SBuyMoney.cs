/*
 * A protobuf-net message holding a single required integer, id, in field 1. The serializer creates
 * it with the empty constructor and sets id through its property. Any fields the contract does not
 * declare are kept in the extension store.
 */
using System;
using ProtoBuf;

#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"C2SBuyMoney")]
    public partial class C2SBuyMoney : global::ProtoBuf.IExtensible
    {
        public C2SBuyMoney() {}
        
        private int _id;
        /// <summary>
        /// Because the field is required, id is written even when it is 0. As a TwosComplement
        /// varint, a negative id takes ten bytes on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
