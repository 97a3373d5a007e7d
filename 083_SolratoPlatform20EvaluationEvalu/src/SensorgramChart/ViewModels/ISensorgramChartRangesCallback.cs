using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels
{
    /// <summary>
    /// Callbacks from @SensorgramChartRanges to the underlying @SensorgramChartViewModel.
    /// </summary>
    public interface ISensorgramChartRangesCallback
    {
        /// <summary>
        /// Reports a change in the remove ranges.
        /// This function is always called, even when RemoveRanges is inactive.
        /// It is up to the implementation to ignore the call in such cases.
        /// Reason: simpler to detect activation, change or deactivation.
        /// </summary>
        /// <param name="curves"> the curves to which the removeranges refer.</param>
        void RemoveRangesChanged(IReadOnlyCollection<ICurveModel> curves);

        /// <summary>
        /// Tells the SensorgramChart that the RemoveRanges have either become active or have been
        /// deactivated.
        /// </summary>
        void RemoveRangesActivatedOrDeactivated();
    }
}
