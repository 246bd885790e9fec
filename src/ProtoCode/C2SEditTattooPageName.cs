/*
 * A protobuf-net message that pairs a required integer, page, in field 1 with a required string,
 * name, in field 2. Both are plain stored properties, so any check on the page range or the name
 * length has to happen in the code that builds or handles the message.
 */
using System;
using ProtoBuf;

#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"C2SEditTattooPageName")]
    public partial class C2SEditTattooPageName : global::ProtoBuf.IExtensible
    {
        public C2SEditTattooPageName() {}
        
        private int _page;
        /// <summary>
        /// The field is required, so page is written as a TwosComplement varint even when it is 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"page", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int page
        {
            get { return _page; }
            set { _page = value; }
        }
        private string _name;
        /// <summary>
        /// The name is sent as a length-prefixed UTF-8 string.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// The store for unknown fields is created only when asked for.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
