/*
 * Packs a list of byte arrays into one array and back. The layout is a little-endian 32-bit count,
 * then for each array its 32-bit length followed by its bytes. The dictionary variants use the
 * same format, with keys 0 to Count-1 standing in for list positions.
 */
namespace Solrato.Platform20.Evaluation.MachineLearning.Api.Serializers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class ByteArrayListBinarySerializer
    {
        public static byte[] SerializeFromDictionary(IReadOnlyDictionary<int, byte[]> dictionary)
        {
            if (dictionary == null)
            {
                return null;
            }

            // Keys must run from 0 to Count-1; a missing key makes the indexer throw.
            return Serialize(Enumerable.Range(0, dictionary.Count).Select(i => dictionary[i]).ToList());
        }

        public static byte[] Serialize(IReadOnlyList<byte[]> byteArrays)
        {
            if (byteArrays == null)
            {
                return null;
            }

            if (byteArrays.Any(b => b == null))
            {
                throw new InvalidOperationException("Null value not supported.");
            }

            var count = byteArrays.Count;

            if (count == 0)
            {
                // An empty list gives an empty array rather than a 4-byte zero count, and
                // Deserialize maps an empty array back to an empty list.
                return Array.Empty<byte>();
            }

            // BitConverter uses machine byte order, so the layout is produced only on
            // little-endian hosts to keep it fixed.
            if (!BitConverter.IsLittleEndian)
                throw new InvalidOperationException("Byte order not supported.");

            // Allots 4 bytes for the count and for each length prefix, plus the payload; for
            // example, arrays of 3 and 5 bytes need 4 * 3 + 8 = 20 bytes.
            var byteArray = new byte[4 * (1 + count) + byteArrays.Sum(b => b.Length)];
            var index = 0;

            Buffer.BlockCopy(BitConverter.GetBytes(count), 0, byteArray, index, sizeof(int));
            index += sizeof(int);

            for (var i = 0; i < count; i++)
            {
                var length = byteArrays[i].Length;

                Buffer.BlockCopy(BitConverter.GetBytes(length), 0, byteArray, index, sizeof(int));
                index += sizeof(int);

                Buffer.BlockCopy(byteArrays[i], 0, byteArray, index, length);
                index += length;
            }

            return byteArray;
        }

        public static IReadOnlyDictionary<int, byte[]> DeserializeToDictionary(byte[] byteArray)
        {
            if (byteArray == null)
            {
                return null;
            }

            // Each array's list position becomes its key, mirroring SerializeFromDictionary.
            return Deserialize(byteArray).Select((b, i) => new { b, i }).ToDictionary(p => p.i, p => p.b);
        }

        public static IReadOnlyList<byte[]> Deserialize(byte[] byteArray)
        {
            if (byteArray == null)
            {
                return null;
            }

            if (byteArray.Length == 0)
            {
                return Array.Empty<byte[]>();
            }

            if (!BitConverter.IsLittleEndian)
            {
                throw new InvalidOperationException("Byte order not supported.");
            }

            if (byteArray.Length < sizeof(int))
            {
                throw new InvalidOperationException("Invalid byte array.");
            }

            var index = 0;
            var count = BitConverter.ToInt32(byteArray, index);
            index += sizeof(int);

            // Requires room for the count plus one length prefix per entry before any payload is
            // read.
            if (byteArray.Length < sizeof(int) * (1 + count))
            {
                throw new InvalidOperationException("Invalid byte array.");
            }

            var byteArrays = new byte[count][];
            for (var i = 0; i < count; i++)
            {
                var length = BitConverter.ToInt32(byteArray, index);
                index += sizeof(int);

                byteArrays[i] = new byte[length];
                Buffer.BlockCopy(byteArray, index, byteArrays[i], 0, length);
                index += length;
            }

            return byteArrays;
        }
    }
}
