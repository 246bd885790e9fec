/*
 * A protobuf-net message holding a repeated field 1 of TattooEquipInfo entries. The list is
 * created along with the object and is exposed without a setter, so deserialization appends the
 * decoded entries into it rather than replacing it.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"S2CGetTattooEquipInfo")]
    public partial class S2CGetTattooEquipInfo : global::ProtoBuf.IExtensible
    {
        public S2CGetTattooEquipInfo() {}
        
        /// <summary>
        /// The list is created with the object and is never replaced. If you deserialize into an
        /// instance that already holds one entry, and the payload has two, you end up with three.
        /// </summary>
        private readonly global::System.Collections.Generic.List<TattooEquipInfo> _equipInfo = new global::System.Collections.Generic.List<TattooEquipInfo>();
        /// <summary>
        /// The field is not required, so an empty list writes nothing. Each entry is written as its
        /// own length-prefixed field 1.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, Name=@"equipInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<TattooEquipInfo> equipInfo
        {
            get { return _equipInfo; }
        }
        
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Keeps unknown fields so they survive a round trip.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
