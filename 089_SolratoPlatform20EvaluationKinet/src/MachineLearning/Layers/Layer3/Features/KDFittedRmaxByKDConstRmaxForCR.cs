using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
using System;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer3.Features
{
    /// <summary>
    /// Returns the quotient of the KD of the RmaxFitted fit (Chi2) and the KD of the RmaxConst fit (Chi2).
    /// </summary>
    internal sealed class KDFittedRmaxByKDConstRmaxForCR : IFeature
    {
        public const string NameConst = "KD (fitted Rmax) / KD (constant Rmax)";
        public string Name => NameConst;

        /// <summary>
        /// Compares the KD from the fitted-Rmax fit with the KD from the constant-Rmax fit for the
        /// same series.
        /// </summary>
        public static double? Calculate(IFeatureSeriesModel seriesModel, CopiedSettingsFitResultsProvider copiedSettingsFitResultsProvider)
        {
            var kdFitted = copiedSettingsFitResultsProvider.CalculateOrGetParameterForFittedRmax(MachineLearningFitParameter.KD, seriesModel);
            var kdConst = copiedSettingsFitResultsProvider.CalculateOrGetParameterForConstantRmax(MachineLearningFitParameter.KD, seriesModel);
            var cValue = MathProvider.Divide(kdFitted, kdConst);

            // Null when either KD is missing or the division yields no result, so the feature is
            // left unset rather than zero.
            if (cValue == null)
            {
                return null;
            }

            // If the fit is bad, this value can become very huge, like hundreds of millions.
            // But the effective difference is not representative for such conditions and we want to have a more uniform distribution.
            // Furthermore, such values can cause infinites in QDA computation and therefore incorrect results.
            //   bigger than 100^2 times (e.g.) KD are all errors
            return Math.Min(100, cValue.Value);
        }
    }
}
