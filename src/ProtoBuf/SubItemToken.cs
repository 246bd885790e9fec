/*
 * Wraps a single int that only its own assembly can create or read.
 */
namespace ProtoBuf
{
    public struct SubItemToken
    {
        internal readonly int value;

        internal SubItemToken(int value)
        {
            this.value = value;
        }
    }
}
