using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Wraps numbers so memory holds value plus a random offset, not the plain value.
/// </summary>
public class EncryptedVariables
{
    [StructLayout(LayoutKind.Sequential)]
    public struct SafeFloat
    {
        private int offset;
        private int value;

        /// <summary>
        /// Offset comes from the int overload with an exclusive max, so it is a whole number in
        /// [-1000, 999]. It is added to the float's bits, not to the float, so no digit is lost
        /// and GetValue returns the very value stored.
        /// </summary>
        public SafeFloat(float value = 0)
        {
            offset = Random.Range(-1000, 1000);
            this.value = System.BitConverter.SingleToInt32Bits(value) + offset;
        }

        public float GetValue()
        {
            return System.BitConverter.Int32BitsToSingle(value - offset);
        }

        /// <summary>
        /// Zeroes both fields, so GetValue returns 0 afterwards. Only this copy of the struct is
        /// affected.
        /// </summary>
        public void Dispose()
        {
            offset = 0;
            value = 0;
        }

        public override string ToString()
        {
            return GetValue().ToString();
        }

        /// <summary>
        /// The result gets a fresh offset. The operands keep theirs.
        /// </summary>
        public static SafeFloat operator +(SafeFloat f1, SafeFloat f2)
        {
            return new SafeFloat(f1.GetValue() + f2.GetValue());
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct SafeInt
    {
        private int offset;
        private int value;

        /// <summary>
        /// default(SafeInt) and new SafeInt() skip this constructor and have offset 0. The sum
        /// wraps on overflow, and GetValue wraps back to the same number.
        /// </summary>
        public SafeInt(int value = 0)
        {
            System.Random random = new System.Random();
            offset = random.Next(-1000, 1000);
            this.value = value + offset;
        }

        public int GetValue()
        {
            return value - offset;
        }

        public void Dispose()
        {
            offset = 0;
            value = 0;
        }

        public override string ToString()
        {
            return GetValue().ToString();
        }

        public static SafeInt operator +(SafeInt i1, SafeInt i2)
        {
            return new SafeInt(i1.GetValue() + i2.GetValue());
        }

        public static SafeInt operator -(SafeInt i1, SafeInt i2)
        {
            return new SafeInt(i1.GetValue() - i2.GetValue());
        }
    }
}
