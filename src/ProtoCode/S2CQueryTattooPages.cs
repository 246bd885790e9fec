/*
 * A protobuf-net message whose single field is a repeated list of TattooPageInfo entries in field
 * 1. The list is allocated at construction and has no setter, so it is filled in place, and
 * reading a payload appends the decoded entries to it.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"S2CQueryTattooPages")]
    public partial class S2CQueryTattooPages : global::ProtoBuf.IExtensible
    {
        public S2CQueryTattooPages() {}
        
        /// <summary>
        /// The list is readonly and starts empty. Deserializing into an instance that already has
        /// one page entry, from a payload with two, leaves three entries.
        /// </summary>
        private readonly global::System.Collections.Generic.List<TattooPageInfo> _pageInfo = new global::System.Collections.Generic.List<TattooPageInfo>();
        /// <summary>
        /// Optional and repeated: an empty list writes nothing, and each TattooPageInfo is written
        /// as a separate length-prefixed field 1.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name=@"pageInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<TattooPageInfo> pageInfo
        {
            get { return _pageInfo; }
        }
        
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// The unknown-field store is created only on demand.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
