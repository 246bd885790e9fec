/*
 * A protobuf-net message carrying one required integer, tattooPiece, in field 1. The class only
 * stores the value; what the number means is decided by the code that reads it.
 */
using System;
using ProtoBuf;

#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"S2CBuyTattoo")]
    public partial class S2CBuyTattoo : global::ProtoBuf.IExtensible
    {
        public S2CBuyTattoo() {}
        
        private int _tattooPiece;
        /// <summary>
        /// The value is always written, 0 included, as a TwosComplement varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"tattooPiece", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int tattooPiece
        {
            get { return _tattooPiece; }
            set { _tattooPiece = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Unknown fields are kept here so that reserializing the message preserves them.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
