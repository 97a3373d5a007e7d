/*
 * Reverses the byte order of a double by reinterpreting its bits as a ulong and swapping those.
 */
using System.Runtime.InteropServices;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters
{
	public static class EndianConverter
	{
		/// <summary>
		/// Both fields sit at offset 0, so writing one and reading the other reuses the same 8
		/// bytes without numeric conversion.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		private struct UInt64DoubleMap
		{
			[FieldOffset(0)]
			public ulong UInt64;
			[FieldOffset(0)]
			public double Double;
		}

		private static ulong Swap(ulong val)
		{
			// Swaps the 32-bit halves, then the 16-bit pairs, then the bytes: 0x0102030405060708
			// becomes 0x0506070801020304, then 0x0708050603040102, then 0x0807060504030201.
			val = (val >> 32) | (val << 32);
			val = ((val & 0xFFFF0000FFFF0000) >> 16) | ((val & 0x0000FFFF0000FFFF) << 16);
			val = ((val & 0xFF00FF00FF00FF00) >> 8) | ((val & 0x00FF00FF00FF00FF) << 8);
			return val;
		}

		public static double Swap(double val)
		{
			var map = new UInt64DoubleMap() { Double = val };
			map.UInt64 = Swap(map.UInt64);
			return map.Double;
		}
	}
}
