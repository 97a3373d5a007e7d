using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.ViewModels
{
    /// <summary>
    /// Interface for plugins to add something to a curve.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Design",
        "CA1040:AvoidEmptyInterfaces",
        Justification = "Not implemented yet")]
    public interface ISensorgramCurveAdorner
    {
        /// <summary>
        /// Adorners act on the chart view model for the given curves.
        /// </summary>
        void Apply(SensorgramChartViewModel chart, IEnumerable<ICurveModel> curves);
    }
}
