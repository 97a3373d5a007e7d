using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    /// <summary>
    /// Specifies a provider of curves for MachineLearning.
    /// </summary>
    public interface IMachineLearningCurves
    {
        /// <summary>
        /// Gets all the curves. This list may contain the same curves in multiple instances, e.g. if there are both
        /// raw and reference-subtracted curves. Note that it is rarely, if ever, intended e.g. to extract features for
        /// machine-learning from this property.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "There might be lots of calculations done when calling this method.")]
        List<ICurveModel> GetAllCurves();

        /// <summary>
        /// Gets all the results curves within the evaluation item's actual run. The editor cannot handle multiple runs
        /// in an item. Note that it is rarely, if ever, intended e.g. to extract features for machine-learning from this
        /// property.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "There might be lots of calculations done when calling this method.")]
        List<ICurveModel> GetAllCurvesInRun();
    }
}
