/*
 * A protobuf-net message carrying one required integer, tattooPiece, in field 1. It has the same
 * wire shape as the buy-tattoo message and differs only in contract name, so a value written as
 * one can be read as the other.
 */
using System;
using ProtoBuf;

#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"S2CSellTattoos")]
    public partial class S2CSellTattoos : global::ProtoBuf.IExtensible
    {
        public S2CSellTattoos() {}
        
        private int _tattooPiece;
        /// <summary>
        /// The field is required, so tattooPiece is written even when it is 0, as a TwosComplement
        /// varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"tattooPiece", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int tattooPiece
        {
            get { return _tattooPiece; }
            set { _tattooPiece = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Lazily creates the extension store.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
