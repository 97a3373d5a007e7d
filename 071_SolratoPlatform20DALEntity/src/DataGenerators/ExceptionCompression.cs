using System;

namespace Solrato.Platform20.DAL.Entity.DataGenerators
{
    /// <summary>
    /// Placeholder compression meant only for tests; both calls always throw.
    /// </summary>
    public static class ExceptionCompression
    {
        /// <summary>
        /// Dummy compression used in tests.
        /// </summary>
        public static byte[] Compress(byte[] byteArray)
        {
            // Always throws, so a wrong configuration is seen at once instead of storing data.
            throw new InvalidOperationException("This type of compression should only be used in tests");
        }

        /// <summary>
        /// Dummy decompression used in tests.
        /// </summary>
        public static byte[] Decompress(byte[] byteArray)
        {
            throw new InvalidOperationException("This type of decompression should only be used in tests");
        }

    }
}
