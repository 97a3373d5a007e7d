using System;

namespace Solrato.Platform20.DAL.Data.MachineLearningService
{
    /// <summary>
    ///     Properties of a model/training data mapping to update
    /// </summary>
    public class MachineLearningModelTrainingDataMapToUpdate
    {
        /// <summary>
        ///     Id of the training data
        /// </summary>
        public Guid TrainingDataId { get; set; }

        /// <summary>
        ///     Index of the data within the training data
        /// </summary>
        public int TrainingDataIndex { get; set; }
    }
}
