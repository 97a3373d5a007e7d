using System;

namespace Solrato.Platform20.DAL.Entity.MachineLearningModels
{
    /// <summary>
    /// Links a machine learning model to one block of its training data.
    /// </summary>
    [Serializable]
    public class MachineLearningModelTrainingDataMap
    {
        public Guid MachineLearningModelId { get; set; }
        public Guid TrainingDataId { get; set; }
        public byte[] RowVersion { get; set; }

        public virtual MachineLearningModel MachineLearningModel { get; set; }
        public virtual TrainingData TrainingData { get; set; }
    }
}
