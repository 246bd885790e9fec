/*
 * A protobuf-net message with one required integer, page, in field 1. The serializer builds it
 * through the public parameterless constructor and fills page through the setter.
 */
using System;
using ProtoBuf;

#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"C2SBuyTattooPage")]
    public partial class C2SBuyTattooPage : global::ProtoBuf.IExtensible
    {
        public C2SBuyTattooPage() {}
        
        private int _page;
        /// <summary>
        /// Because it is required, page is written even when it is 0. It is encoded as a plain
        /// varint, so a negative value takes ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"page", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int page
        {
            get { return _page; }
            set { _page = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Unknown fields read from the input are stored here and written back out when the message
        /// is serialized again.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
