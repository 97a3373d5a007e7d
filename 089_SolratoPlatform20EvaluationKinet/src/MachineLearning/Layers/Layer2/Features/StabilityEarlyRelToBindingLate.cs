/*
 * Divides the relative response of a curve's sample StabilityEarly point by a caller-supplied
 * normalization factor, returning null if either value is missing.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features
{
    /// <inheritdoc />
    internal class StabilityEarlyRelToBindingLate : IFeature
    {
#region constants

        public const string NameConst = "Stability early rel to binding late";

#endregion

        #region IFeature

        /// <inheritdoc />
        public string Name => NameConst;

#endregion

        /// <summary>
        /// Calculation
        /// </summary>
        public static double? Calculate(DataModels.CurveDataModel curveData, double? normalizationFactor)
        {
            DataModels.ReportPointsDataModel reportPointsDataModel = curveData.SampleReportPoints;

            DataModels.ReportPointDataModel stabilityEarlyRpDataModel = reportPointsDataModel.StabilityEarly;
            double? stabilityEarlyRelResp = stabilityEarlyRpDataModel.RelativeResponse;
            // There is no floor at 1 here, unlike several sibling features, so a factor of 0 gives
            // infinity. A response of 6 with a factor of 3 gives 2, and a factor of 0.5 doubles
            // the response.
            return !(stabilityEarlyRelResp.HasValue && normalizationFactor.HasValue) 
                ? null 
                : stabilityEarlyRelResp.Value / normalizationFactor.Value;
        }
    }
}
