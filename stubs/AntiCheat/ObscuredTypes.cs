// Stand-in for CodeStage Anti-Cheat Toolkit's obscured types: plain value wrappers (no
// encryption) that convert to and from their value type, as the scripts use them.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt
    {
        /// <summary>
        /// Unity's serializer, which JsonUtility and the inspector use, writes only public fields
        /// and fields marked SerializeField, so this private value is not written; the toolkit's
        /// obscured types keep their stored fields serialized.
        /// </summary>
        private int _value;

        private ObscuredInt(int value)
        {
            _value = value;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value._value;
        }

        public override string ToString()
        {
            return _value.ToString();
        }
    }

    [Serializable]
    public struct ObscuredUInt : IEquatable<ObscuredUInt>
    {
        private uint _value;

        private ObscuredUInt(uint value)
        {
            _value = value;
        }

        public static implicit operator ObscuredUInt(uint value)
        {
            return new ObscuredUInt(value);
        }

        public static implicit operator uint(ObscuredUInt value)
        {
            return value._value;
        }

        // ModuleStar casts an int score straight to ObscuredUInt.
        public static explicit operator ObscuredUInt(int value)
        {
            return new ObscuredUInt(unchecked((uint)value));
        }

        public static ObscuredUInt operator ++(ObscuredUInt a)
        {
            return new ObscuredUInt(a._value + 1);
        }

        public static ObscuredUInt operator --(ObscuredUInt a)
        {
            return new ObscuredUInt(a._value - 1);
        }

        public bool Equals(ObscuredUInt other)
        {
            return _value == other._value;
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredUInt o && Equals(o);
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }

        public override string ToString()
        {
            return _value.ToString();
        }
    }
}
