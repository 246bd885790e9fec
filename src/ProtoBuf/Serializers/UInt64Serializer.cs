/*
 * Reads and writes ulong values through ProtoReader.ReadUInt64 and ProtoWriter.WriteUInt64. Read
 * ignores the incoming value and returns a new boxed result, as ReturnsValue true declares.
 */
using System;
using ProtoBuf.Meta;

namespace ProtoBuf.Serializers
{
    internal sealed class UInt64Serializer : IProtoSerializer
    {
        private static readonly Type expectedType = typeof(ulong);

        public UInt64Serializer(TypeModel model)
        {
        }

        public Type ExpectedType
        {
            get { return expectedType; }
        }

        bool IProtoSerializer.RequiresOldValue
        {
            get { return false; }
        }

        bool IProtoSerializer.ReturnsValue
        {
            get { return true; }
        }

        public object Read(object value, ProtoReader source)
        {
            return source.ReadUInt64();
        }

        public void Write(object value, ProtoWriter dest)
        {
            // The unboxing cast throws InvalidCastException unless value is a boxed ulong.
            ProtoWriter.WriteUInt64((ulong)value, dest);
        }
    }
}
