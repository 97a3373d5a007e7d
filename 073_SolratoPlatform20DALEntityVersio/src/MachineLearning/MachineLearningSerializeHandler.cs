/*
 * Decrypts a serialized payload from a file or byte array, reads a four-byte header of two marker
 * characters and major and minor version bytes, and deserializes the rest with a binary formatter
 * only for version 2.0. Data without the marker counts as version 1.0.
 */
using Solrato.Platform20.Common.Encryption;
using System;
using System.IO;
using System.Globalization;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.MachineLearning
{
    public static class MachineLearningSerializeHandler
    {
        public static T RestoreFile<T>(string fileName)
        {
            return RestoreFile<T>(File.ReadAllBytes(fileName));
        }

        public static T RestoreFile<T>(byte[] data)
        {
            // The whole payload is decrypted into memory before any header byte is read.
            using (var memStream = new MemoryStream(Cipher.Decrypt(data)))
            {
                var b1 = Convert.ToChar(memStream.ReadByte());
                var b2 = Convert.ToChar(memStream.ReadByte());
                var versionMajor = Convert.ToInt32(memStream.ReadByte());
                var versionMinor = Convert.ToInt32(memStream.ReadByte());

                //if the control characters do not conform to db, treat the data as version 1.0
                if (!b1.Equals('d') || !b2.Equals('b'))
                {
                    versionMajor = 1;
                    versionMinor = 0;
                }

                // Major 2 and minor 0 concatenate to "20"; unmarked data gives "10".
                var version = versionMajor.ToString(CultureInfo.InvariantCulture) + versionMinor.ToString(CultureInfo.InvariantCulture);

                if (version == "20")
                {
                    // The stream already sits past the four header bytes, so deserialization
                    // starts at the body.
                    var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter { Binder = new PredictionModelBinder(typeof(T)) };
                    return (T)formatter.Deserialize(memStream);
                }
                return (T)new object();
            }
        }
    }
}
