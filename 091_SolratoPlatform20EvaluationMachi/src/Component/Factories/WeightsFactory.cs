/*
 * Produces one sample weight per training input, balancing the two classes of the chosen label by
 * giving the rarer class a larger weight.
 */
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.MachineLearning.Component.Factories
{
    internal static class WeightsFactory
    {
        public static IEnumerable<float> Create(IReadOnlyList<ITrainInput> trainInputs, int labelIndex)
        {
            var trueCount = trainInputs.Count(t => t.Labels[labelIndex]);
            var falseCount = trainInputs.Count(t => !t.Labels[labelIndex]);

            float trueWeight = 1;
            float falseWeight = 1;

            // Only the minority class is reweighted, to majority divided by minority: with 10 true
            // and 30 false rows, true rows weigh 3 and false rows 1; equal counts or an empty
            // class leave both weights at 1.
            if (trueCount > 0 && trueCount < falseCount)
            {
                trueWeight = falseCount / (float)trueCount;
            }
            else if (falseCount > 0 && falseCount < trueCount)
            {
                falseWeight = trueCount / (float)falseCount;
            }

            // Yields lazily in input order, so the weights line up with trainInputs by index.
            foreach (var trainInput in trainInputs)
            {
                yield return (trainInput.Labels[labelIndex] ? trueWeight : falseWeight);
            }
        }
    }
}
