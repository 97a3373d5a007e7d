/*
 * Maps each of the three fit parameters to a fixed name string.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers
{
    internal static class MachineLearningFitParameterHelper
    {
        private static readonly IReadOnlyDictionary<MachineLearningFitParameter, string> Map = 
            new Dictionary<MachineLearningFitParameter, string>
                {
                    { MachineLearningFitParameter.KD, "KD" },
                    { MachineLearningFitParameter.Rmax, "Rmax" },
                    { MachineLearningFitParameter.offset, "offset" }
                };

        public static string ToParameterName(this MachineLearningFitParameter parameter)
        {
            // A parameter value outside the map throws KeyNotFoundException.
            return Map[parameter];
        }
    }
}
