/*
 * Tells whether updating adjustments from the given adjusted model onward would affect other
 * adjustments.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment
{
    public interface IAdjustmentAffectedProvider
    {
        bool UpdateWillAffectOtherAdjustments(AdjustedModelBase modelToStartCountingFrom);
    }
}
