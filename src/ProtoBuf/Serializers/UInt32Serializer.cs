/*
 * Reads and writes uint values through ProtoReader.ReadUInt32 and ProtoWriter.WriteUInt32. Read
 * ignores its value argument and returns a new boxed value, matching ReturnsValue true.
 */
using System;
using ProtoBuf.Meta;

namespace ProtoBuf.Serializers
{
    internal sealed class UInt32Serializer : IProtoSerializer
    {
        private static readonly Type expectedType = typeof(uint);

        public UInt32Serializer(TypeModel model)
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
            return source.ReadUInt32();
        }

        public void Write(object value, ProtoWriter dest)
        {
            // The unboxing cast throws InvalidCastException unless value is a boxed uint.
            ProtoWriter.WriteUInt32((uint)value, dest);
        }
    }
}
