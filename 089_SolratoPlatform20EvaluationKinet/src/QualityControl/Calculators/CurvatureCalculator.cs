using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Calculators
{
    /// <summary>
    /// Class to calculate curvature of the results.
    /// </summary>
    internal static class CurvatureCalculator
    {
        /// <summary>
        /// Calculate the curvature.
        /// </summary>
        /// <param name="results">The Quality control result.</param>
        public static void Calculate(QualityControlResults results)
        {
            // Curvature is not measured; the review always shows fixed advice in blue.
            results.CurvatureMessage = QualityControlMessage.CurvatureAdvice;
            results.CurvatureColor = QualityControlResultStatus.Blue;
        }
    }
}
