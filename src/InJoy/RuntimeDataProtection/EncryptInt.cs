using System;

namespace InJoy.RuntimeDataProtection
{
    /// <summary>
    /// An int kept in memory-protected form; here a plain value that converts to and from int both ways.
    /// </summary>
    [Serializable]
    public struct EncryptInt
    {
        private int _value;

        public EncryptInt(int value)
        {
            _value = value;
        }

        public static implicit operator EncryptInt(int value)
        {
            return new EncryptInt(value);
        }

        public static implicit operator int(EncryptInt value)
        {
            return value._value;
        }

        public override string ToString()
        {
            return _value.ToString();
        }
    }
}
