/*
 * Exposes curve models as a read-only collection, so consumers get Count without enumerating.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models
{
    /// <summary>
    /// Provides curve values.
    /// </summary>
    public interface ICurvesProvider
    {
        IReadOnlyCollection<ICurveModel> Values { get; }
    }
}
