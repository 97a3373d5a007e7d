/*
 * Turns doubles and double arrays into Base64 text of their raw IEEE 754 bytes and back. The
 * shared Instance records the host byte order and fixes the stored order to little-endian. Each
 * method swaps bytes only when the two orders differ, so a little-endian host writes and reads the
 * bytes unchanged. DoubleBase64, NullableDoubleBase64 and DoubleArrayBase64 all go through
 * Instance.
 */
using System;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters
{
	public class Base64Converter
	{
		public static Base64Converter Instance { get; } = new Base64Converter(BitConverter.IsLittleEndian ? EndianType.LittleEndian : EndianType.BigEndian, EndianType.LittleEndian);

		private readonly EndianType _computerEndianType;
		private readonly EndianType _saveEndianType;

		/// <summary>
		/// The constructor is protected, so outside code reaches the converter through Instance; a
		/// subclass could pick other byte orders.
		/// </summary>
		protected Base64Converter(EndianType computerEndianType, EndianType saveEndianType)
		{
			_computerEndianType = computerEndianType;
			_saveEndianType = saveEndianType;
		}

		/// <summary>
		/// Encodes the 8 bytes of one double as a 12-character string; for example, 1.0 on a
		/// little-endian host gives AAAAAAAA8D8=.
		/// </summary>
		public string DoubleToBase64(double value)
		{
			return Convert.ToBase64String(
				_computerEndianType == _saveEndianType // Swap endian if needed
					? BitConverter.GetBytes(value)
					: BitConverter.GetBytes(EndianConverter.Swap(value)));
		}

		public double Base64ToDouble(string base64Double)
		{
			var value = System.BitConverter.ToDouble(Convert.FromBase64String(base64Double), 0);
			if (_computerEndianType != _saveEndianType)
			{ // Swap endian if needed
				return EndianConverter.Swap(value);
			}
			return value;
		}

		public string DoubleArrayToBase64(double[] originalValues)
		{
			// Works on a copy, so swapping does not change the caller's array; a null array throws
			// here.
			var values = new double[originalValues.Length];
			originalValues.CopyTo(values, 0);

		    if (_computerEndianType != _saveEndianType)
			{ // Swap endian if needed
				for (int i = 0; i < values.Length; i++)
				{
					var originalValue = values[i];
					values[i] = EndianConverter.Swap(originalValue);
				}
			}

			var byteArr = new byte[values.Length * sizeof(double)];
			// BlockCopy writes the doubles' memory in host order, so after any swap the bytes are
			// in the stored order; 3 doubles give 24 bytes and a 32-character string.
			System.Buffer.BlockCopy(values, 0, byteArr, 0, byteArr.Length);

			return Convert.ToBase64String(byteArr);
		}
        public double[] Base64ToDoubleArray(string base64)
        {
            return ByteToDoubleArray(Convert.FromBase64String(base64));
        }

	    /// <summary>
	    /// Decodes 8 bytes at a time through one reused buffer; a length not divisible by 8 drops
	    /// the tail, so 20 bytes yield 2 doubles.
	    /// </summary>
	    private double[] ByteToDoubleArray(byte[] byteArr)
	    {
	        var doubleArr = new double[byteArr.Length / sizeof(double)];

	        byte[] doubleByte = new byte[sizeof(double)];
	        for (int i = 0; i < doubleArr.Length; i++)
	        {
	            System.Buffer.BlockCopy(byteArr, i * sizeof(double), doubleByte, 0, sizeof(double));

	            if (_computerEndianType != _saveEndianType)
	            {
	                doubleArr[i] = EndianConverter.Swap(System.BitConverter.ToDouble(doubleByte, 0));
	            }
	            else
	            {
	                doubleArr[i] = System.BitConverter.ToDouble(doubleByte, 0);
	            }
	        }

	        return doubleArr;
	    }
	}
}
