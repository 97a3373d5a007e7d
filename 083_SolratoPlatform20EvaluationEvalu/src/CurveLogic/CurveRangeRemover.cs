/*
 * Masks parts of a curve's y values with NaN. It marks points near injections, as reported by the
 * despiker, and points inside the user-removed ranges. Both sets of indexes are computed from the
 * x values after the alignment shift.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using RemoveRanges.Models;

    public static class CurveRangeRemover
    {
        public static IReadOnlyList<double> RemoveRanges(
            InjectionsModel injectionsModel,
            Guid runId,
            Interfaces.IDespiker despiker,
            RemoveRangesCurveModel removeRangesCurveModel,
            IReadOnlyList<float> xValues,
            IReadOnlyList<double> yValues,
            float xAlignment)
        {
            // With nothing to remove, the caller's own list comes back and no copy is made.
            if (removeRangesCurveModel.IsEmpty)
            {
                return yValues;
            }

            IReadOnlyList<int> despikeIndexes;
            if (removeRangesCurveModel.RemoveRangeAroundInject)
            {
                // A null despiker yields no indexes, so only the explicit ranges are masked.
                despikeIndexes = despiker?.GetDespikerRangeIndexes(xValues, injectionsModel, xAlignment, runId) ?? Array.Empty<int>();
            }
            else
            {
                despikeIndexes = Array.Empty<int>();
            }

            var removalRangeIndexes = removeRangesCurveModel.RemovedRanges.GetRemovalRangeIndexes(xValues, xAlignment);

            // Works on a copy, so the input list is left unchanged. Every index from either source
            // must be below yValues.Count.
            var result = yValues.ToArray();

            foreach (var idx in despikeIndexes)
            {
                result[idx] = double.NaN;
            }

            // Indexes already masked by the despiker are set to NaN again, which changes nothing.
            foreach (var idx in removalRangeIndexes)
            {
                result[idx] = double.NaN;
            }

            return result;
        }
    }
}
