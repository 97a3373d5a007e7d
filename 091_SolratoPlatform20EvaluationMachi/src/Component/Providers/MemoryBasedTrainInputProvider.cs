/*
 * Keeps training inputs in memory as a queue of groups, each group being one AddDataPoints batch
 * serialized with TrainInputListBinarySerializer and LZMA-compressed. ReadAllDataPoints
 * decompresses and deserializes the groups in parallel on the thread pool while preserving queue
 * order, and when debug logging is enabled it logs the elapsed time and counts. The groups can be
 * exported with ToByteArrays and restored with AssignByteArrays, which replaces the whole queue.
 */
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Serializers;
using Solrato.Platform20.Evaluation.MachineLearning.Component.Helpers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;

namespace Solrato.Platform20.Evaluation.MachineLearning.Component.Providers
{
    internal sealed class MemoryBasedTrainInputProvider : ITrainInputProvider, IReadOnlyTrainInputProvider
    {
        private ConcurrentQueue<byte[]> _trainInputGroupByteArrays;
        private readonly IMachineLearningLogger _logger;
        /// <summary>
        /// One stopwatch for the instance, restarted and read only while debug logging is enabled.
        /// </summary>
        private readonly Stopwatch _stopwatch;

        public MemoryBasedTrainInputProvider(IMachineLearningLogHandler logHandler)
        {
            _trainInputGroupByteArrays = new ConcurrentQueue<byte[]>();
            _logger = logHandler.GetLogger(GetType());
            _stopwatch = new Stopwatch();
        }

        public async Task<IReadOnlyList<ITrainInput>> ReadAllDataPoints()
        {
            if (_logger.IsDebugEnabled)
            {
                _stopwatch.Restart();
            }

            // AsOrdered keeps groups, and the points within them, in insertion order despite
            // decoding in parallel.
            var trainInputs = await Task.Run(() => _trainInputGroupByteArrays
                .AsParallel()
                .AsOrdered()
                .SelectMany(b => TrainInputListBinarySerializer.Deserialize(LzmaHelper.Decompress(b)))
                .ToList());

            if (_logger.IsDebugEnabled)
            {
                _stopwatch.Stop();
                _logger.Debug("ReadAllDataPoints: " + _stopwatch.ElapsedMilliseconds);
                _logger.Debug("Train input count: " + trainInputs.Count);
                // Unique throws when there are no inputs or when inputs disagree on label or
                // feature count, so with debug logging on this also checks that every row has the
                // same shape.
                _logger.Debug("Label count: " + trainInputs.Unique(t => t.Labels.Count));
                _logger.Debug("Feature count: " + trainInputs.Unique(t => t.Features.Count));
            }

            return trainInputs;
        }

        public void AssignByteArrays(IEnumerable<byte[]> trainInputGroupByteArrays)
        {
            _trainInputGroupByteArrays = new ConcurrentQueue<byte[]>(trainInputGroupByteArrays);
        }

        public async Task AddDataPoints(IEnumerable<ITrainInput> newDataPoints)
        {
            // ToList enumerates the new points once, before serialization and compression run on
            // the thread pool.
            await Task.Run(() => _trainInputGroupByteArrays.Enqueue(
                LzmaHelper.Compress(TrainInputListBinarySerializer.Serialize(newDataPoints.ToList()))));
        }

        public IReadOnlyList<byte[]> ToByteArrays()
        {
            return _trainInputGroupByteArrays.ToList();
        }

        public byte[] ToLastByteArray()
        {
            // Returns the most recently added group; Last throws when the queue is empty.
            return _trainInputGroupByteArrays.Last();
        }
    }
}
