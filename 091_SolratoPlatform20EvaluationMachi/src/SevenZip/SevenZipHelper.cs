// Replacement for the LZMA SDK helper (no registry serves it): the LZMA "alone" layout written by 071's compression.
using Solrato.Platform20.DAL.Entity.DataGenerators;

namespace SevenZip
{
    /// <summary>
    /// LZMA "alone" layout: 5 bytes of coder properties, the uncompressed length as 8 bytes little endian,
    /// then the compressed data.
    /// </summary>
    internal static class SevenZipHelper
    {
        public static byte[] Compress(byte[] data) => data.Compress(CompressionAlgorithm.Lzma);

        public static byte[] Decompress(byte[] data) => data.Decompress(CompressionAlgorithm.Lzma);
    }
}
