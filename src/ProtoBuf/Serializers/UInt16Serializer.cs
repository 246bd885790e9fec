/*
 * Reads and writes ushort values by delegating to ProtoReader.ReadUInt16 and
 * ProtoWriter.WriteUInt16. Because RequiresOldValue is false and ReturnsValue is true, Read
 * ignores its value argument and returns a new boxed value.
 */
using System;
using ProtoBuf.Meta;

namespace ProtoBuf.Serializers
{
    internal class UInt16Serializer : IProtoSerializer
    {
        private static readonly Type expectedType = typeof(ushort);

        public UInt16Serializer(TypeModel model)
        {
        }

        public virtual Type ExpectedType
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

        public virtual object Read(object value, ProtoReader source)
        {
            return source.ReadUInt16();
        }

        public virtual void Write(object value, ProtoWriter dest)
        {
            // The unboxing cast needs a boxed ushort exactly; any other boxed type throws
            // InvalidCastException.
            ProtoWriter.WriteUInt16((ushort)value, dest);
        }
    }
}
