/*
 * Holds a stored trained model blob and its metrics. It is tied to one prediction model version
 * and, through map rows, to the training data blocks used to train it.
 */
using System;
using Solrato.Platform20.DAL.Entity.DataGenerators;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.MachineLearningModels
{
    /// <summary>
    /// A serialized trained model of a prediction model version, with the training data it was
    /// trained on.
    /// </summary>
    [Serializable]
    public class MachineLearningModel
    {
        /// <summary>
        /// Starting with an empty list lets callers add map rows before anything is loaded.
        /// </summary>
        public MachineLearningModel()
        {
            ModelTrainingDataMaps = new List<MachineLearningModelTrainingDataMap>();
        }

        public Guid Id { get; set; }
        public Guid PredictionModelId { get; set; }
        /// <summary>
        /// Pairs with PredictionModelId to address a PredictionModelVersion, whose key is the model
        /// id plus the version number.
        /// </summary>
        public int PredictionModelVersionKey { get; set; }
        public byte[] Model { get; set; }
        public CompressionAlgorithm CompressionAlgorithm { get; set; }
        public int Type { get; set; }
        public byte[] Metrics { get; set; }
        public int MetricsVersion { get; set; }
        public byte[] RowVersion { get; set; }

        public virtual PredictionModelVersion PredictionModelVersion { get; set; }
        public virtual ICollection<MachineLearningModelTrainingDataMap> ModelTrainingDataMaps { get; set; }
    }
}
