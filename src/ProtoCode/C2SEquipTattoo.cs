/*
 * A protobuf-net message with three required fields: a string, tattoodId, in field 1 and integers
 * page and pos in fields 2 and 3. The class only stores these values. It does not check whether a
 * given page and pos combination makes sense; that is left to whoever handles the message.
 */
using System;
using ProtoBuf;

#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"C2SEquipTattoo")]
    public partial class C2SEquipTattoo : global::ProtoBuf.IExtensible
    {
        public C2SEquipTattoo() {}
        
        private string _tattoodId;
        /// <summary>
        /// Field 1 is encoded as a length-prefixed UTF-8 string.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"tattoodId", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string tattoodId
        {
            get { return _tattoodId; }
            set { _tattoodId = value; }
        }
        private int _page;
        /// <summary>
        /// Page and pos are both TwosComplement varints, and because they are required, each is
        /// written even when it is 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"page", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int page
        {
            get { return _page; }
            set { _page = value; }
        }
        private int _pos;
        /// <summary>
        /// In field 3, a negative pos would take ten bytes on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"pos", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int pos
        {
            get { return _pos; }
            set { _pos = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Keeps unknown fields so they survive a read followed by a write.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
