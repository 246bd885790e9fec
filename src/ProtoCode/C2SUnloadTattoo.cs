/*
 * A protobuf-net message with three required fields: a string, tattoodId, in field 1 and integers
 * page and pos in fields 2 and 3. Its field numbers and types are the same as the equip message's,
 * so the same values can fill either one, yet they remain separate contracts.
 */
using System;
using ProtoBuf;

#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"C2SUnloadTattoo")]
    public partial class C2SUnloadTattoo : global::ProtoBuf.IExtensible
    {
        public C2SUnloadTattoo() {}
        
        private string _tattoodId;
        /// <summary>
        /// The string is written as length-prefixed UTF-8 in field 1.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"tattoodId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string tattoodId
        {
            get { return _tattoodId; }
            set { _tattoodId = value; }
        }
        private int _page;
        /// <summary>
        /// The page is required, so it is written even when it is 0, as a TwosComplement varint.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"page", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int page
        {
            get { return _page; }
            set { _page = value; }
        }
        private int _pos;
        /// <summary>
        /// The pos is also required; a negative value would take ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"pos", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int pos
        {
            get { return _pos; }
            set { _pos = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// The store for unknown fields is created only when createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
