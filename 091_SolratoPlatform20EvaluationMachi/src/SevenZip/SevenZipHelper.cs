// Replacement for the LZMA SDK helper (no registry serves it), written on SharpCompress's LZMA coder.
using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace SevenZip
{
    /// <summary>
    /// LZMA "alone" layout: 5 bytes of coder properties, the uncompressed length as 8 bytes little endian,
    /// then the compressed data.
    /// </summary>
    internal static class SevenZipHelper
    {
        public static byte[] Compress(byte[] data)
        {
            var output = new MemoryStream();
            var compressed = new MemoryStream();
            byte[] properties;
            using (var lzma = new LzmaStream(new LzmaEncoderProperties(), false, compressed))
            {
                lzma.Write(data, 0, data.Length);
                properties = lzma.Properties;
            }
            output.Write(properties, 0, 5);
            output.Write(BitConverter.GetBytes((long)data.Length), 0, 8);
            var body = compressed.ToArray();
            output.Write(body, 0, body.Length);
            return output.ToArray();
        }

        public static byte[] Decompress(byte[] data)
        {
            var properties = new byte[5];
            Array.Copy(data, properties, 5);
            var length = BitConverter.ToInt64(data, 5);
            var result = new byte[length];
            using (var lzma = new LzmaStream(properties, new MemoryStream(data, 13, data.Length - 13), data.Length - 13, length))
            {
                int read = 0, n;
                while (read < length && (n = lzma.Read(result, read, (int)(length - read))) > 0)
                    read += n;
            }
            return result;
        }
    }
}
