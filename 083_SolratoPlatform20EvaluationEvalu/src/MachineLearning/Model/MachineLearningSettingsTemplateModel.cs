/*
 * Mutable template form of the machine-learning settings: use flag, model version, model id and
 * name, all freely settable.
 */
using System;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model
{
    public class MachineLearningSettingsTemplateModel
    {
        public bool UseMachineLearning { get; set; }
        public int ModelVersion { get; set; }
        public Guid PredictionModelId { get; set; }
        public string PredictionModelName { get; set; }
    }
}
