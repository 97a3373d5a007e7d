/*
 * Converts curve values to and from the byte arrays kept in entity columns by copying raw memory
 * with Buffer.BlockCopy, so the bytes follow the machine's byte order. Floats round-trip exactly,
 * while scaled values are stored as fixed-point integers and lose any digits past the scale.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.DataGenerators
{
    /// <summary>
    /// Conversions between curve values and the byte arrays stored in the database: floats as
    /// 4-byte singles, scaled values as 4-byte integers holding value * 10^scale.
    /// </summary>
    public static class ValueArrayExtensions
    {
        /// <summary>
        /// Trailing bytes that do not fill a whole value are dropped: 10 bytes give 2 floats.
        /// </summary>
        public static float[] ToSingleArray(this byte[] bytes)
        {
            var values = new float[bytes.Length / sizeof(float)];
            Buffer.BlockCopy(bytes, 0, values, 0, values.Length * sizeof(float));
            return values;
        }

        public static byte[] ToByteArray(this float[] values)
        {
            var bytes = new byte[values.Length * sizeof(float)];
            Buffer.BlockCopy(values, 0, bytes, 0, bytes.Length);
            return bytes;
        }

        public static double[] ToDoubleArray(this byte[] bytes, int scale)
        {
            var integers = new int[bytes.Length / sizeof(int)];
            Buffer.BlockCopy(bytes, 0, integers, 0, integers.Length * sizeof(int));
            var factor = Math.Pow(10, scale);
            // Example with scale 2: the stored integer 123 becomes 123 / 100 = 1.23.
            return Array.ConvertAll(integers, value => value / factor);
        }

        public static byte[] ToIntegerByteArray(this double[] values, int scale)
        {
            var factor = Math.Pow(10, scale);
            // Math.Round rounds halves to even, so 0.125 at scale 2 gives 12.5, which rounds to
            // 12.
            var integers = Array.ConvertAll(values, value => (int)Math.Round(value * factor));
            var bytes = new byte[integers.Length * sizeof(int)];
            Buffer.BlockCopy(integers, 0, bytes, 0, bytes.Length);
            return bytes;
        }
    }
}
