/*
 * Converts byte arrays to and from Gzip or LZMA form, chosen by a CompressionAlgorithm value. That
 * value is stored as text through ToValueString and read back through
 * CompressionAlgorithmFromString. Decompress must be given the same algorithm that Compress used,
 * because it does not detect the format itself. Any other value passes the array through
 * unchanged.
 */
using System;
using System.IO;
using System.IO.Compression;
using SharpCompress.Compressors.LZMA;

namespace Solrato.Platform20.DAL.Entity.DataGenerators
{
    /// <summary>
    /// Compression of stored curve and model data, and the text form of the algorithm kept in
    /// the curve metadata.
    /// </summary>
    public static class CompressExtensions
    {
        /// <summary>
        /// Parses the stored algorithm name; no value (data stored before compression existed)
        /// means <see cref="CompressionAlgorithm.None"/>.
        /// </summary>
        public static CompressionAlgorithm CompressionAlgorithmFromString(this string value)
        {
            // Parsing ignores case and surrounding spaces, so " gzip " gives Gzip; a name that is
            // not an enum member throws.
            return string.IsNullOrWhiteSpace(value)
                ? CompressionAlgorithm.None
                : (CompressionAlgorithm)Enum.Parse(typeof(CompressionAlgorithm), value.Trim(), true);
        }

        public static string ToValueString(this CompressionAlgorithm compressionAlgorithm)
        {
            // The enum member name, which CompressionAlgorithmFromString parses back.
            return compressionAlgorithm.ToString();
        }

        public static byte[] Compress(this byte[] data, CompressionAlgorithm compressionAlgorithm)
        {
            switch (compressionAlgorithm)
            {
                case CompressionAlgorithm.Gzip:
                    var output = new MemoryStream();
                    using (var gzip = new GZipStream(output, CompressionMode.Compress))
                    {
                        gzip.Write(data, 0, data.Length);
                    }
                    // ToArray is called after the gzip stream is disposed, because disposing
                    // writes the final block; MemoryStream still allows ToArray once closed.
                    return output.ToArray();
                case CompressionAlgorithm.Lzma:
                    // LZMA "alone" layout: 5 bytes coder properties, uncompressed length as 8 bytes
                    // little endian, then the compressed data.
                    var body = new MemoryStream();
                    byte[] properties;
                    using (var lzma = new LzmaStream(new LzmaEncoderProperties(), false, body))
                    {
                        lzma.Write(data, 0, data.Length);
                        // Properties are read before disposal, and body is read only after
                        // disposal, once the encoder has flushed.
                        properties = lzma.Properties;
                    }
                    var result = new MemoryStream();
                    result.Write(properties, 0, 5);
                    // Example: 1000 input bytes give 5 property bytes, then 1000 as an 8-byte
                    // length, then the compressed body, so the compressed data starts at offset
                    // 13.
                    result.Write(BitConverter.GetBytes((long)data.Length), 0, 8);
                    var compressed = body.ToArray();
                    result.Write(compressed, 0, compressed.Length);
                    return result.ToArray();
                // None and any other value return the same array, not a copy.
                default:
                    return data;
            }
        }

        public static byte[] Decompress(this byte[] data, CompressionAlgorithm compressionAlgorithm)
        {
            switch (compressionAlgorithm)
            {
                case CompressionAlgorithm.Gzip:
                    var output = new MemoryStream();
                    using (var gzip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
                    {
                        gzip.CopyTo(output);
                    }
                    return output.ToArray();
                case CompressionAlgorithm.Lzma:
                    var properties = new byte[5];
                    Array.Copy(data, properties, 5);
                    // The length stored at offset 5 sizes the result, and the compressed body
                    // starts at offset 13, after the 5 + 8 header bytes.
                    var length = BitConverter.ToInt64(data, 5);
                    var result = new byte[length];
                    using (var lzma = new LzmaStream(properties, new MemoryStream(data, 13, data.Length - 13), data.Length - 13, length))
                    {
                        int read = 0, n;
                        // Read can return fewer bytes than asked, so this loops until the stored
                        // length is filled or the stream returns 0.
                        while (read < length && (n = lzma.Read(result, read, (int)(length - read))) > 0)
                        {
                            read += n;
                        }
                    }
                    return result;
                default:
                    return data;
            }
        }
    }
}
