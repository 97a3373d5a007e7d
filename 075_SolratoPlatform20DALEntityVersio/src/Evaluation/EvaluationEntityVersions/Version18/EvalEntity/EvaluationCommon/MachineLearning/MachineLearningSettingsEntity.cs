/*
 * Machine learning settings: whether to use machine learning, the prediction model's id, name and
 * version, and two training flags.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.MachineLearning
{
    public class MachineLearningSettingsEntity
    {
        public bool UseMachineLearning { get; set; }
        public int ModelVersion { get; set; }
        public Guid PredictionModelId { get; set; }
        public string PredictionModelName { get; set; }
        public bool TrainAllowed { get; set; }
        public bool UserClassificationDataChanged { get; set; }


        /// <summary>
        /// Sets ModelVersion to -1 rather than 0. The bool assignments repeat their defaults, and
        /// the model id and name keep their type defaults.
        /// </summary>
        public MachineLearningSettingsEntity()
        {
            UseMachineLearning = false;
            ModelVersion = -1;
            TrainAllowed = false;
            UserClassificationDataChanged = false;
        }
    }
}
