/*
 * Holds trainer and calibrator model bytes in a concurrent dictionary, with the trainer for label
 * i at id 2i and its calibrator at 2i+1. The whole dictionary can be exported as one
 * LZMA-compressed array through ByteArrayListBinarySerializer and loaded back with
 * AssignByteArray, which replaces the current contents.
 */
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Serializers;
using System;
using System.Collections.Concurrent;
using Solrato.Platform20.Evaluation.MachineLearning.Component.Helpers;

namespace Solrato.Platform20.Evaluation.MachineLearning.Component.Providers
{
    internal sealed class MemoryBasedModelProvider : IModelProvider, IReadOnlyModelProvider
    {
        /// <summary>
        /// Not readonly because Clear and AssignByteArray swap in a new dictionary instead of
        /// emptying this one.
        /// </summary>
        private ConcurrentDictionary<int, byte[]> _dictionary;

        public int Count => _dictionary.Count;

        public MemoryBasedModelProvider()
        {
            // Clear doubles as initialisation by creating the empty dictionary.
            Clear();
        }

        public void AssignByteArray(byte[] byteArray)
        {
            var newByteArrays = ByteArrayListBinarySerializer.DeserializeToDictionary(LzmaHelper.Decompress(byteArray));

            // The decompressed entries are copied into a fresh dictionary that replaces the old
            // one, so earlier models are dropped.
            _dictionary = new ConcurrentDictionary<int, byte[]>(newByteArrays);
        }

        public void AddTrainerModel(int labelIndex, byte[] byteArray)
        {
            Add(2 * labelIndex, byteArray);
        }

        public void AddCalibratorModel(int labelIndex, byte[] byteArray)
        {
            Add(2 * labelIndex + 1, byteArray);
        }

        private void Add(int id, byte[] byteArray)
        {
            // The update callback throws, so adding an id that already exists fails with
            // ArgumentException instead of overwriting the stored model.
            _dictionary.AddOrUpdate(id, byteArray, (key, oldValue) =>
            {
                throw new ArgumentException("Key already exists.", nameof(key));
            });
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
            if (!_dictionary.TryGetValue(id, out var byteArray))
            {
                // A missing model throws ArgumentException rather than returning null.
                throw new ArgumentException("Stream not found.");
            }

            return byteArray;
        }

        public void Clear()
        {
            _dictionary = new ConcurrentDictionary<int, byte[]>();
        }

        public byte[] ToByteArray()
        {
            return LzmaHelper.Compress(ByteArrayListBinarySerializer.SerializeFromDictionary(_dictionary));
        }
    }
}
