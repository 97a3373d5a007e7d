/*
 * Stores trainer and calibrator model bytes in a single Models.zip under a directory, keyed by
 * label index: the trainer for label i is entry 2i and its calibrator 2i+1. Each read loads the
 * whole archive from disk and each add rewrites it, all under one lock so calls on this instance
 * don't interleave. A missing file counts as an empty store, Clear deletes the file, and
 * ToByteArray packs the current entries into one LZMA-compressed array. Loading from a byte array
 * is not supported.
 */
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Serializers;
using Solrato.Platform20.Evaluation.MachineLearning.Component.Factories;
using System.Collections.Generic;
using System.IO;
using Solrato.Platform20.Evaluation.MachineLearning.Component.Helpers;

namespace Solrato.Platform20.Evaluation.MachineLearning.Component.Providers
{
    internal sealed class FileBasedModelProvider : IModelProvider, IReadOnlyModelProvider
    {
        private readonly string _directoryName;
        private readonly string _fileName;
        /// <summary>
        /// Guards the file access of this instance only; it does not coordinate with other
        /// instances or processes using the same directory.
        /// </summary>
        private readonly object _lock;

        public FileBasedModelProvider(string directoryName)
        {
            _directoryName = directoryName;
            _fileName = Path.Combine(_directoryName, "Models.zip");
            _lock = new object();
        }

        public int Count
        {
            get
            {
                lock (_lock)
                {
                    // Count unzips every stored model, so it costs as much as reading them all.
                    return Deserialize().Count;
                }
            }
        }

        public void AssignByteArray(byte[] byteArray)
        {
            throw new System.NotSupportedException("Assign byte array not supported.");
        }

        public void AddTrainerModel(int labelIndex, byte[] byteArray)
        {
            // Even ids hold trainers and odd ids calibrators, e.g. label 3 maps to 6 and 7, so the
            // two kinds never share an id.
            Add(2 * labelIndex, byteArray);
        }

        public void AddCalibratorModel(int labelIndex, byte[] byteArray)
        {
            Add(2 * labelIndex + 1, byteArray);
        }

        private void Add(int id, byte[] byteArray)
        {
            lock (_lock)
            {
                var dictionary = Deserialize();

                // Dictionary.Add throws when the id is already stored, so a model cannot be
                // replaced without clearing first.
                dictionary.Add(id, byteArray);

                Serialize(dictionary);
            }
        }

        public byte[] GetTrainerModel(int labelIndex)
        {
            return Get(2 * labelIndex);
        }

        public byte[] GetCalibratorModel(int labelIndex)
        {
            return Get(2 * labelIndex + 1);
        }

        private byte[] Get(int id)
        {
            lock (_lock)
            {
                var dictionary = Deserialize();

                // An id that was never added makes the indexer throw KeyNotFoundException.
                return dictionary[id];
            }
        }

        public void Clear()
        {
            lock (_lock)
            {
                if (File.Exists(_fileName))
                {
                    File.Delete(_fileName);
                }
            }
        }

        public byte[] ToByteArray()
        {
            lock (_lock)
            {
                var dictionary = Deserialize();

                var byteArray = ByteArrayListBinarySerializer.SerializeFromDictionary(dictionary);

                return LzmaHelper.Compress(byteArray);
            }
        }

        private void Serialize(IReadOnlyDictionary<int, byte[]> dictionary)
        {
            // Creates the directory on first write; it does nothing when the directory already
            // exists.
            Directory.CreateDirectory(_directoryName);

            using (var stream = ZipFactory.ZipDictionary(dictionary))
            using (var fileStream = File.OpenWrite(_fileName))
            {
                // ZipDictionary leaves the stream at its end, so it is rewound before being copied
                // to the file.
                stream.Position = 0;
                stream.CopyTo(fileStream);
            }
        }

        private Dictionary<int, byte[]> Deserialize()
        {
            // With no file yet, or after Clear, the store is treated as empty.
            if (!File.Exists(_fileName))
            {
                return new Dictionary<int, byte[]>();
            }

            using (var fileStream = File.OpenRead(_fileName))
            {
                var dictionary = ZipFactory.UnZipDictionary(fileStream);

                return dictionary;
            }
        }
    }
}
