/*
 * A protobuf-net message with a single required integer, page, in field 1. On the wire it matches
 * the other messages here that carry only a page; only the contract name differs.
 */
using System;
using ProtoBuf;

#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"C2SGetTattooEquipInfo")]
    public partial class C2SGetTattooEquipInfo : global::ProtoBuf.IExtensible
    {
        public C2SGetTattooEquipInfo() {}
        
        private int _page;
        /// <summary>
        /// The page is always serialized, even when it is 0, as a varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"page", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int page
        {
            get { return _page; }
            set { _page = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// The extension store is allocated only when createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
