/*
 * Reverses the byte order of a double by laying it over a 64-bit integer in an explicit-layout
 * struct and swapping that integer's bytes. The EndianType enum sits beside the converter, but the
 * swap does not read it.
 */
using System.Runtime.InteropServices;

namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    public enum EndianType
    {
        LittleEndian,
        BigEndian
    }
    
    public static class EndianConverter
    {
        /// <summary>
        /// Both fields start at offset 0 and share the same eight bytes, so the double's bits are
        /// reinterpreted as an integer and not converted numerically.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        struct UInt64DoubleMap
        {
            [FieldOffset(0)]
            public ulong UInt64;
            [FieldOffset(0)]
            public double Double;
        }

        static ulong Swap(ulong val)
        {
            // Swaps the 32-bit halves, then the 16-bit pairs, then single bytes, so
            // 0x0102030405060708 becomes 0x0807060504030201.
            val = (val >> 32) | (val << 32);
            val = ((val & 0xFFFF0000FFFF0000) >> 16) | ((val & 0x0000FFFF0000FFFF) << 16);
            val = ((val & 0xFF00FF00FF00FF00) >>  8) | ((val & 0x00FF00FF00FF00FF) <<  8);
            return val;
        }

        public static double Swap(double val)
        {
            var map = new UInt64DoubleMap
            {
                Double = val
            };
            map.UInt64 = Swap(map.UInt64);
            return map.Double;
        }
    }
}
