/*
 * A protobuf-net message carrying a repeated list of PlayerData entries in field 1. The list is
 * created with the object and exposed read-only, so serialization writes whatever it holds and
 * deserialization appends to it.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"S2CQueryFriendLists")]
    public partial class S2CQueryFriendLists : global::ProtoBuf.IExtensible
    {
        public S2CQueryFriendLists() {}
        
        /// <summary>
        /// The list is never null and never reassigned. If an instance already holds two entries
        /// and a payload with one entry is merged into it, it ends up with three.
        /// </summary>
        private readonly global::System.Collections.Generic.List<PlayerData> _data = new global::System.Collections.Generic.List<PlayerData>();
        /// <summary>
        /// The field is not required. Zero entries produce no bytes, and each entry becomes its own
        /// length-prefixed field 1.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name=@"data", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<PlayerData> data
        {
            get { return _data; }
        }
        
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Stores fields the contract does not declare.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
