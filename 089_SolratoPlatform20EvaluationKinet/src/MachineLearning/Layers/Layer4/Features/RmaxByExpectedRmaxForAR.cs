using System;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;

// ReSharper disable once CheckNamespace
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer4.Features
{
    /// <summary>
    /// Rmax normalized by expected Rmax. Value is limited to 100.
    /// Ranking: -
    /// Layer: 4
    /// </summary>
    internal sealed class RmaxByExpectedRmaxForAR : Interfaces.IFeature
    {
        public const string NameConst = "Rmax / Expected Rmax";

        public string Name => NameConst;

        /// <summary>
        /// Calculates normalized Rmax value.
        /// </summary>
        /// <param name="fitData">Fit data input model.</param>
        /// <param name="expectedRmax">Expected Rmax value.</param>
        public static double? Calculate(FitDataModel fitData, double? expectedRmax)
        {
            // Null when Rmax or expectedRmax is missing, or when Divide rejects the divisor.
            var result = MathProvider.Divide(fitData.Rmax, expectedRmax);
            if (result == null)
            {
                return null;
            }
            // Caps the ratio at 100 so a tiny expected Rmax cannot produce an extreme feature
            // value; e.g. 250 becomes 100. There is no lower bound.
            return Math.Min(100, result.Value);
        }
    }
}
