/*
 * Wraps a string serializer, the tail, so that Uri values travel as text: Write passes AbsoluteUri
 * to the tail, and Read takes the tail's string and rebuilds a Uri.
 */
using System;
using ProtoBuf.Meta;

namespace ProtoBuf.Serializers
{
    internal sealed class UriDecorator : ProtoDecoratorBase
    {
        private static readonly Type expectedType = typeof(Uri);

        public UriDecorator(TypeModel model, IProtoSerializer tail) : base(tail)
        {
        }

        public override Type ExpectedType
        {
            get { return expectedType; }
        }

        public override bool RequiresOldValue
        {
            get { return false; }
        }

        public override bool ReturnsValue
        {
            get { return true; }
        }

        public override void Write(object value, ProtoWriter dest)
        {
            Tail.Write(((Uri)value).AbsoluteUri, dest);
        }

        public override object Read(object value, ProtoReader source)
        {
            string uriText = (string)Tail.Read(null, source);
            // Empty text reads back as null rather than a Uri. Non-empty text that is not an
            // absolute URI makes the Uri constructor throw UriFormatException.
            return uriText.Length == 0 ? null : new Uri(uriText);
        }
    }
}
