/*
 * Computes a feature as the ratio of the Chi² of the fitted-Rmax fit to the Chi² of the
 * constant-Rmax fit, with both values obtained from the same fit results provider for one series.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer3.Features
{
    internal class Chi2FittedRmaxByChi2Const : IFeature
    {
        public const string NameConst = "Chi² (fitted) / Chi² (constant Rmax)";
        public string Name => NameConst;

        public static double? Calculate(IFeatureSeriesModel seriesModel, CopiedSettingsFitResultsProvider copiedSettingsFitResultsProvider)
        {
            var chi2Fitted = copiedSettingsFitResultsProvider.CalculateOrGetChi2ForFittedRmax(seriesModel);
            var chi2Const = copiedSettingsFitResultsProvider.CalculateOrGetChi2ForConstantRmax(seriesModel);

            // The nullable quotient from Divide is returned as is, with no cap at 100, unlike the
            // KD ratio features.
            return MathProvider.Divide(chi2Fitted, chi2Const);
        }
    }
}
