/*
 * Holds one calibrated prediction row. Each property name must match an output column name.
 */
namespace Solrato.Platform20.Evaluation.MachineLearning.Component.DataStructures
{
    internal sealed class PredictOutputAdapter
    {
        public bool PredictedLabel { get; set; }

        public float Score { get; set; }

        public float Probability { get; set; }
    }
}
