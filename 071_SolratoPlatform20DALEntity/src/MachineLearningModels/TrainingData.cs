/*
 * Stores one block of training data bytes with the compression algorithm recorded for them. Models
 * reach it through map rows instead of owning it, so one block can serve several models.
 */
using System;
using Solrato.Platform20.DAL.Entity.DataGenerators;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.MachineLearningModels
{
    /// <summary>
    /// A serialized block of training data, shared by the models trained on it.
    /// </summary>
    [Serializable]
    public class TrainingData
    {
        public TrainingData()
        {
            // An empty list means a new block has no linked models until maps are added.
            MachineLearningModelTrainingDataMaps = new List<MachineLearningModelTrainingDataMap>();
        }

        public Guid Id { get; set; }
        public DateTimeOffset CreatedDate { get; set; }
        public int Index { get; set; }
        public byte[] Data { get; set; }
        public CompressionAlgorithm CompressionAlgorithm { get; set; }
        public byte[] RowVersion { get; set; }

        public virtual ICollection<MachineLearningModelTrainingDataMap> MachineLearningModelTrainingDataMaps { get; set; }
    }
}
