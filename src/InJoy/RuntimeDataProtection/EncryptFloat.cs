using System;

namespace InJoy.RuntimeDataProtection
{
    /// <summary>
    /// A float kept in memory-protected form; here a plain value that converts to and from float both ways.
    /// </summary>
    [Serializable]
    public struct EncryptFloat
    {
        private float _value;

        public EncryptFloat(float value)
        {
            _value = value;
        }

        public static implicit operator EncryptFloat(float value)
        {
            return new EncryptFloat(value);
        }

        public static implicit operator float(EncryptFloat value)
        {
            return value._value;
        }

        public override string ToString()
        {
            return _value.ToString();
        }
    }
}
