/*
 * Copies an input's features into a float array marked as a vector column, giving ML.NET a
 * class-typed row to score.
 */
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using Microsoft.ML.Data;
using System.Linq;

namespace Solrato.Platform20.Evaluation.MachineLearning.Component.DataStructures
{
    internal sealed class PredictInputAdapter
    {
        [VectorType]
        public float[] Features { get; }

        public PredictInputAdapter(IFeaturesAsProperty predictInput)
        {
            // ToArray takes a snapshot, so later changes to the source list do not reach the
            // adapter.
            Features = predictInput.Features.ToArray();
        }
    }
}
