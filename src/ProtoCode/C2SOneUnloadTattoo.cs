/*
 * A protobuf-net message with one required integer, page, in field 1, read and written through a
 * plain property. Unknown fields are kept in the extension store, which is created lazily.
 */
using System;
using ProtoBuf;

#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"C2SOneUnloadTattoo")]
    public partial class C2SOneUnloadTattoo : global::ProtoBuf.IExtensible
    {
        public C2SOneUnloadTattoo() {}
        
        private int _page;
        /// <summary>
        /// The page is written even when it is 0, and TwosComplement gives negative values a
        /// ten-byte encoding.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"page", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int page
        {
            get { return _page; }
            set { _page = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// The store is created only on demand.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
