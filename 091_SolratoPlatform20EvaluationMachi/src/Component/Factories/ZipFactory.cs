/*
 * Converts between in-memory data and zip archives. A dictionary of byte arrays becomes one entry
 * per integer key, named by the key's invariant decimal text, and unzipping parses those names
 * back into keys. A single stream is stored under, and read back from, a caller-given entry name.
 * Each archive is opened with leaveOpen set to true, so the caller keeps ownership of the streams
 * passed in and must dispose the MemoryStreams returned.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Solrato.Platform20.Evaluation.MachineLearning.Component.Factories
{
    internal static class ZipFactory
    {
        public static MemoryStream ZipDictionary(IReadOnlyDictionary<int, byte[]> dictionary)
        {
            var zippedStream = new MemoryStream();

            // Disposing the archive writes the zip's central directory, so the returned stream is
            // a complete zip only after this block ends; its position is left at the end, and
            // callers must rewind before reading it.
            using (var archive = new ZipArchive(zippedStream, ZipArchiveMode.Create, true, Encoding.UTF8))
            {
                foreach (var keyValuePair in dictionary)
                {
                    using (var unzippedStream = new MemoryStream(keyValuePair.Value))
                    using (var entryStream = archive.CreateEntry(keyValuePair.Key.ToString(CultureInfo.InvariantCulture)).Open())
                    {
                        unzippedStream.CopyTo(entryStream);
                    }
                }
            }

            return zippedStream;
        }

        public static Dictionary<int, byte[]> UnZipDictionary(Stream stream)
        {
            var dictionary = new Dictionary<int, byte[]>();

            using (var archive = new ZipArchive(stream, ZipArchiveMode.Read, true, Encoding.UTF8))
            {
                foreach (var zipArchiveEntry in archive.Entries)
                {
                    var unzippedStream = new MemoryStream();

                    using (var archiveStream = zipArchiveEntry.Open())
                    {
                        archiveStream.CopyTo(unzippedStream);
                    }

                    // Entry names must parse as integers, and two entries naming the same key make
                    // Add throw.
                    dictionary.Add(int.Parse(zipArchiveEntry.Name, NumberStyles.Integer, CultureInfo.InvariantCulture), unzippedStream.ToArray());
                }
            }

            return dictionary;
        }

        public static MemoryStream ZipStream(string name, Stream stream)
        {
            var zippedStream = new MemoryStream();
            // Rewinds the source so the whole stream is archived regardless of where the caller
            // left its position.
            stream.Position = 0;

            using (var archive = new ZipArchive(zippedStream, ZipArchiveMode.Create, true, Encoding.UTF8))
            using (var archiveStream = archive.CreateEntry(name).Open())
            {
                stream.CopyTo(archiveStream);
            }

            return zippedStream;
        }

        public static Stream UnZipStream(string name, Stream stream)
        {
            var unzippedStream = new MemoryStream();
            stream.Position = 0;

            using (var archive = new ZipArchive(stream, ZipArchiveMode.Read, true, Encoding.UTF8))
            using (var archiveStream = (archive.GetEntry(name) ?? throw new System.InvalidOperationException("Data not found.")).Open())
            {
                archiveStream.CopyTo(unzippedStream);
            }

            // The returned stream is left positioned at its end after the copy.
            return unzippedStream;
        }
    }
}
