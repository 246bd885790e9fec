/*
 * A protobuf-net message carrying one required string, id, in field 1. Unlike the integer ids in
 * the other messages here, this id is text and is sent as a length-prefixed UTF-8 field.
 */
using System;
using ProtoBuf;

#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"C2SHeroCompund")]
    public partial class C2SHeroCompund : global::ProtoBuf.IExtensible
    {
        public C2SHeroCompund() {}
        
        private string _id;
        /// <summary>
        /// The value is stored and returned unchanged; this class does no trimming or checking.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string id
        {
            get { return _id; }
            set { _id = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Unrecognised fields from the input are kept here.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
