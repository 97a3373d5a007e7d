/*
 * Translates the kinetics evaluation's ClassificationType values into the
 * PredictionModelClassificationType values used by the prediction model layer, through a fixed
 * lookup table. Each entry pairs an internal value with the external value of the same name
 * prefixed by Kinetics_. Conversion goes one way only; no reverse map is kept here.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers
{
    public static class AffinityScreenClassificationTypeConverter
    {
        /// <summary>
        /// Built once when the class is first used and exposed only through the read-only
        /// interface. The fourteen entries are the whole set of convertible types.
        /// </summary>
        private static readonly IReadOnlyDictionary<ClassificationType, PredictionModelClassificationType>
            InternalToExternalMap =
                new Dictionary<ClassificationType, PredictionModelClassificationType>
                {
                    { ClassificationType.Atypical, PredictionModelClassificationType.Kinetics_Atypical },
                    { ClassificationType.BaselineDifference, PredictionModelClassificationType.Kinetics_BaselineDifference },
                    { ClassificationType.BindingToReference, PredictionModelClassificationType.Kinetics_BindingToReference },
                    { ClassificationType.ConcentrationsAboveKD, PredictionModelClassificationType.Kinetics_ConcentrationsAboveKD },
                    { ClassificationType.ConcentrationBelowKD, PredictionModelClassificationType.Kinetics_ConcentrationBelowKD },
                    { ClassificationType.ConstantRmax, PredictionModelClassificationType.Kinetics_ConstantRmax },
                    { ClassificationType.LargeOffset, PredictionModelClassificationType.Kinetics_LargeOffset },
                    { ClassificationType.NoBinding, PredictionModelClassificationType.Kinetics_NoBinding },
                    { ClassificationType.PoorFit, PredictionModelClassificationType.Kinetics_PoorFit },
                    { ClassificationType.SubStoichiometric, PredictionModelClassificationType.Kinetics_SubStoichiometric },
                    { ClassificationType.SuperStoichiometric, PredictionModelClassificationType.Kinetics_SuperStoichiometric },
                    { ClassificationType.TooFewConcentrations, PredictionModelClassificationType.Kinetics_TooFewConcentrations },
                    { ClassificationType.AffinityRangePosition, PredictionModelClassificationType.Kinetics_AffinityRangePosition },
                    { ClassificationType.NotAtSteadyState, PredictionModelClassificationType.Kinetics_NotAtSteadyState }
                };

        public static PredictionModelClassificationType ConvertToExternal(ClassificationType internalClassificationType)
        {
            // The dictionary indexer throws KeyNotFoundException for a type not in the map.
            // Callers such as AffinityScreenClassificationInfoProvider therefore fail instead of
            // getting a default value.
            return InternalToExternalMap[internalClassificationType];
        }
    }
}
