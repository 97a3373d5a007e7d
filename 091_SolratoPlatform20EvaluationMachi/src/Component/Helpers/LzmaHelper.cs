/*
 * Thin wrapper around the SevenZip LZMA helper that passes null through as null and maps an empty
 * array to a new empty array, calling the codec only for non-empty data.
 */
using SevenZip;

namespace Solrato.Platform20.Evaluation.MachineLearning.Component.Helpers
{
    internal static class LzmaHelper
    {
        public static byte[] Compress(byte[] data)
        {
            if (data == null)
            {
                return null;
            }

            // Skipping the codec here means empty input round-trips to empty output, and
            // Decompress treats empty input the same way.
            if (data.Length == 0)
            {
                return new byte[0];
            }

            return SevenZipHelper.Compress(data);
        }

        public static byte[] Decompress(byte[] inputBytes)
        {
            if (inputBytes == null)
            {
                return null;
            }

            if (inputBytes.Length == 0)
            {
                return new byte[0];
            }

            return SevenZipHelper.Decompress(inputBytes);
        }
    }
}
