/*
 * Holds machine-learning options: the use flag, model version, prediction model id and name, the
 * train-allowed flag and a flag for changed user classification data.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MachineLearning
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
        /// ModelVersion starts at -1 rather than 0, and all three flags are false.
        /// PredictionModelId stays Guid.Empty and PredictionModelName stays null.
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
