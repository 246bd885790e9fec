/*
 * A protobuf-net message that declares no fields. When it has no extension data its encoding is
 * empty, so the receiver can tell it apart only by type.
 */
using System;
using ProtoBuf;

#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"C2SQueryTattooPages")]
    public partial class C2SQueryTattooPages : global::ProtoBuf.IExtensible
    {
        public C2SQueryTattooPages() {}
        
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Unknown fields received are stored here for the round trip.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
