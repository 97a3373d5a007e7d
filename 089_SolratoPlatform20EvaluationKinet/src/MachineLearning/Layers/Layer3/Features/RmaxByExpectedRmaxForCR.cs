using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using System;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer3.Features
{
    /// <summary>
    /// Returns the quotient of the Rmax of the Rmax fit (Chi2) and ExpectedRmax.
    /// </summary>
    internal sealed class RmaxByExpectedRmaxForCR : IFeature
    {
        public const string NameConst = "Rmax / Expected Rmax";
        public string Name => NameConst;

        /// <summary>
        /// Uses the Rmax from the fitted-Rmax fit, not from the constant-Rmax fit.
        /// </summary>
        public static double? Calculate(IFeatureSeriesModel seriesModel, CopiedSettingsFitResultsProvider copiedSettingsFitResultsProvider)
        {
            var rmax = copiedSettingsFitResultsProvider.CalculateOrGetParameterForFittedRmax(MachineLearningFitParameter.Rmax, seriesModel);
            var expectedRmax = seriesModel.MachineLearning.ExpectedRmax;
            // For example, a fitted Rmax of 150 against an ExpectedRmax of 50 gives 3; a missing
            // value on either side gives null.
            var cValue = MathProvider.Divide(rmax, expectedRmax);

            if (cValue == null)
            {
                return null;
            }

            // If the fit is bad, this value can become very huge, like hundreds of millions.
            // But the effective difference is not representative for such conditions and we want to have a more uniform distribution.
            // Furthermore, such values can cause infinites in QDA computation and therefore incorrect results.
            //   bigger than 100 times the expectation are all errors
            return Math.Min(100, cValue.Value);
        }
    }
}
