/*
 * A protobuf-net message with no fields. With no extension data it serializes to an empty payload,
 * so the message type alone is its content.
 */
using System;
using ProtoBuf;

#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"S2CHeroCompund")]
    public partial class S2CHeroCompund : global::ProtoBuf.IExtensible
    {
        public S2CHeroCompund() {}
        
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// The extension store is created lazily.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
