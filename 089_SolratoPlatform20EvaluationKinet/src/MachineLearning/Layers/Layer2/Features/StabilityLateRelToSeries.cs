/*
 * Hands the series' CalculateDifference the curve key, a StabilityLate selector and a
 * normalization value, and returns its result directly.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features
{
    /// <inheritdoc />
    internal sealed class StabilityLateRelToSeries : IFeature
    {
#region constants

        public const string NameConst = "Stability late rel to series";
#endregion

        #region IFeature

        /// <inheritdoc />
        public string Name => NameConst;

        #endregion

        /// <summary>
        /// Selector reads each curve's sample StabilityLate relative response; a null result is
        /// passed on as is.
        /// </summary>
        static double? Selector(CurveDataModel c) => c.SampleReportPoints.StabilityLate.RelativeResponse;

        public static double? Calculate(
            SeriesDataModel seriesData, 
            IKey curveKey,
            double? maxAffinityRangeRelResp)
        {
            // This feature only chooses the selector; how the difference is formed is decided by
            // CalculateDifference.
            return seriesData.CalculateDifference(
                curveKey, 
                Selector, 
                maxAffinityRangeRelResp);
        }
    }
}
