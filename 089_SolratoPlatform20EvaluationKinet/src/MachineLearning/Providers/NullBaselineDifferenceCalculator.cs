/*
 * A no-op IBaselineDifferenceCalculator whose methods all return null, shared through a single
 * Instance because the constructor is private.
 */
using System.Collections.Generic;

using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers
{
    internal sealed class NullBaselineDifferenceCalculator : IBaselineDifferenceCalculator
    {
        public static IBaselineDifferenceCalculator Instance { get; } = new NullBaselineDifferenceCalculator();

        private NullBaselineDifferenceCalculator()
        { }

        public double? Calculate(Settings.SeriesModel seriesModel)
        {
            return null;
        }

        public double? CalculateMax(IFitSeriesModel seriesModel)
        {
            return null;
        }

        public Dictionary<string, double?> CalculateMedian(IEnumerable<IFitSeriesModel> seriesModels)
        {
            // Callers get null here, not an empty dictionary.
            return null;
        }
    }
}
