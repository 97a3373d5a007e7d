using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Common
{
    /// <summary>
    /// Provides selected curves in an analysiscycle.
    /// </summary>
    public interface ISelectedCurvesProvider
    {
        /// <summary>
        /// Gets the selected.
        /// </summary>
        /// <value>
        /// The selected.
        /// </value>
        List<ICurveModel> Selected { get; }
    }
}
