/*
 * Keeps every training input in one CSV entry, Data.csv, inside Data.zip under a directory.
 * Reading unzips that entry into memory and parses it with TrainInputListCsvSerializer;
 * AddDataPoints reads all existing points, appends the new ones and rewrites the whole archive.
 * The lock covers only file access, while parsing and serializing run outside it. Assigning byte
 * arrays is not supported, and ToByteArrays returns the raw zip file as its only element.
 */
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Serializers;
using Solrato.Platform20.Evaluation.MachineLearning.Component.Factories;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Solrato.Platform20.Evaluation.MachineLearning.Component.Providers
{
    internal sealed class FileBasedTrainInputProvider : ITrainInputProvider, IReadOnlyTrainInputProvider
    {
        private const string StreamName = "Data.csv";
        private readonly string _directoryName;
        private readonly string _fileName;
        private readonly object _lock;

        public FileBasedTrainInputProvider(string directoryName)
        {
            _directoryName = directoryName;
            _fileName = Path.Combine(_directoryName, "Data.zip");
            _lock = new object();
        }

        public async Task<IReadOnlyList<ITrainInput>> ReadAllDataPoints()
        {
            // Declared outside the lock so the unzipped copy can be parsed after the lock is
            // released and still be disposed in the finally block.
            Stream unzippedStream = null;

            try
            {
                lock (_lock)
                {
                    if (!File.Exists(_fileName))
                    {
                        // A missing file means no data has been stored yet, so an empty list is
                        // returned.
                        return new ITrainInput[0];
                    }

                    using (var zippedStream = File.OpenRead(_fileName))
                    {
                        // UnZipStream copies the entry into memory, so the file can be closed
                        // before the slower parsing starts.
                        unzippedStream = ZipFactory.UnZipStream(StreamName, zippedStream);
                    }
                }

                var trainInputListCsvSerializer = new TrainInputListCsvSerializer();
                var trainInputs = await trainInputListCsvSerializer.Deserialize(unzippedStream);

                return trainInputs;
            }
            finally
            {
                unzippedStream?.Dispose();
            }
        }

        public void AssignByteArrays(IEnumerable<byte[]> trainInputGroupByteArrays)
        {
            throw new System.NotSupportedException("Assign byte arrays not supported.");
        }

        public async Task AddDataPoints(IEnumerable<ITrainInput> newDataPoints)
        {
            // Each add rereads and rewrites the full data set, so its cost grows with everything
            // already stored.
            var existingDataPoints = await ReadAllDataPoints();

            var allDataPoints = new List<ITrainInput>(existingDataPoints);
            allDataPoints.AddRange(newDataPoints);

            // When both the stored and the new sets are empty there is nothing to write, so no
            // file is created.
            if (!allDataPoints.Any())
            {
                return;
            }

            MemoryStream zippedStream = null;

            try
            {
                using (var unzippedStream = await new TrainInputListCsvSerializer().Serialize(allDataPoints))
                {
                    zippedStream = ZipFactory.ZipStream(StreamName, unzippedStream);
                }

                lock (_lock)
                {
                    Directory.CreateDirectory(_directoryName);

                    // File.Create truncates any existing file, so the archive is replaced in full
                    // by the combined data.
                    using (var fileStream = File.Create(_fileName))
                    {
                        zippedStream.Position = 0;
                        zippedStream.CopyTo(fileStream);
                    }
                }
            }
            finally
            {
                zippedStream?.Dispose();
            }
        }

        public IReadOnlyList<byte[]> ToByteArrays()
        {
            return new[] { ToLastByteArray() };
        }

        public byte[] ToLastByteArray()
        {
            lock (_lock)
            {
                // Returns the zip file's bytes as stored; when no file exists, ReadAllBytes
                // throws.
                return File.ReadAllBytes(_fileName);
            }
        }
    }
}
