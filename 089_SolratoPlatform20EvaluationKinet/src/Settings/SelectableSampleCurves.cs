/*
 * Lets callers re-announce the current sample curve selection without changing it.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    public sealed class SelectableSampleCurves : SelectableCurves
    {
        public void UpdateSelection()
        {
            // Both event sets are separate copies of Selected, so the new and previous sets are
            // equal.
            var previouslySelectedCurves = new HashSet<ICurveModel>(Selected);
            OnSelectionChanged(new CurveSetChangedEventArgs(new HashSet<ICurveModel>(Selected), previouslySelectedCurves));
        }
    }
}
