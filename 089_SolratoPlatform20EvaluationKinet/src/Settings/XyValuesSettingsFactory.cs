/*
 * Builds XyValuesSettings from the blank curve set, the kinetic curve subtraction and the
 * remove-ranges model. It collects six sets of curve keys: included and with-excluded curves for
 * each of three sources, namely the blank set, the subtraction set and the relationship
 * subtraction set. The removed ranges and the remove-around-inject value are passed along with
 * them.
 */
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    internal static class XyValuesSettingsFactory
    {
        public static XyValuesSettings Create(SubtractionKinCurveSet blankCurveSet,
            KinCurveSubtraction kinCurveSubtraction, RemoveRangesCurveModel removeRangesCurveModel)
        {
            // blankCurveSet may be null. kinCurveSubtraction and removeRangesCurveModel are
            // dereferenced directly and must be non-null.
            return new XyValuesSettings(
                blankCurveSet?.SubtractionCurves?.Select(c => c.CurveKey).ToHashSet(),
                blankCurveSet?.SubtractionCurvesWithExcluded?.Select(c => c.CurveKey).ToHashSet(),
                kinCurveSubtraction.SubtractionCurveSet?.SubtractionCurves?.Select(c => c.CurveKey).ToHashSet(),
                kinCurveSubtraction.SubtractionCurveSet?.SubtractionCurvesWithExcluded?.Select(c => c.CurveKey)
                    .ToHashSet(),
                kinCurveSubtraction.SubtractionCurveRelationships?.SubtractionCurveSet
                    ?.IncludedSubtractionCurves?.Select(c => c.CurveKey).ToHashSet(),
                kinCurveSubtraction.SubtractionCurveRelationships?.SubtractionCurveSet
                    ?.ExcludedAndIncludedSubtractionCurves?.Select(c => c.CurveKey)
                    .ToHashSet(),
                removeRangesCurveModel.RemovedRanges.DeepClone(),
                removeRangesCurveModel.RemoveRangeAroundInject);
        }
    }
}
