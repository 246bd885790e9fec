/*
 * A protobuf-net message whose only content is a required string, jsonGoogle, in field 1. The
 * property only stores and returns the text; nothing here parses or checks it.
 */
using System;
using ProtoBuf;

#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace ProtoCode
{
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"C2SCheckGooglePay")]
    public partial class C2SCheckGooglePay : global::ProtoBuf.IExtensible
    {
        public C2SCheckGooglePay() {}
        
        private string _jsonGoogle;
        /// <summary>
        /// The text is encoded as a length-prefixed UTF-8 string, and this class sets no limit on
        /// its length.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"jsonGoogle", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string jsonGoogle
        {
            get { return _jsonGoogle; }
            set { _jsonGoogle = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Creates the store for unknown fields on demand, only when createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            => global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
}
#pragma warning restore CS1591, CS0612, CS3021, IDE1006
