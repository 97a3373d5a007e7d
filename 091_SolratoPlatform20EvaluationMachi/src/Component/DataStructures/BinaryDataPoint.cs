/*
 * Row type for ML.NET binary classification: a boolean label, a per-row weight and a float feature
 * vector, each bound to its column by name.
 */
using Microsoft.ML.Data;

namespace Solrato.Platform20.Evaluation.MachineLearning.Component.DataStructures
{
    internal sealed class BinaryDataPoint
    {
        [ColumnName("Label")]
        public bool Label { get; set; }

        [ColumnName("Weight")]
        public float Weight { get; set; }

        [ColumnName("Features"), VectorType]
        public float[] Features { get; set; }
    }
}
