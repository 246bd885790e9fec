/*
 * A protobuf-net message that pairs a string, tattoodId, in field 1 with an integer, count, in
 * field 2. Both are required and both are read and written through plain property accessors.
 * Fields the contract does not know are kept in the extension store, so they survive a round trip.
 */
using System;
using ProtoBuf;

#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"C2SBuyTattoo")]
    public partial class C2SBuyTattoo : global::ProtoBuf.IExtensible
    {
        public C2SBuyTattoo() {}
        
        private string _tattoodId;
        /// <summary>
        /// A string in the Default format is encoded as a length-prefixed UTF-8 field.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"tattoodId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string tattoodId
        {
            get { return _tattoodId; }
            set { _tattoodId = value; }
        }
        private int _count;
        /// <summary>
        /// The field is required, so count is written even at 0, encoded as a TwosComplement
        /// varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int count
        {
            get { return _count; }
            set { _count = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// The store is created only when createIfMissing is true, so a message with no unknown
        /// fields leaves it null.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
