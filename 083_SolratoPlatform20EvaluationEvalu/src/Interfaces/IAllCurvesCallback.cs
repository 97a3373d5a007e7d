using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    /// <summary>
    /// Specifies the ability to get all curves.
    /// </summary>
    public interface IAllCurvesCallback
    {
        /// <summary>
        /// Gets all the curves. This list contains the same curves in multiple instances, e.g. if there are both raw
        /// and reference-subtracted curves.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "There might be lots of calculations done when calling this method.")]
        List<ICurveModel> GetAllCurves();

        /// <summary>
        /// Whether to use the channel in inside-calculations lookups.
        /// </summary>
        bool UseChannelForCalculateInside();

        /// <summary>
        /// Whether there are several inside-calculation lookup variations within the run/evaluation.
        /// </summary>
        bool AnyVariationInCalculateInsideParameters();
    }
}
