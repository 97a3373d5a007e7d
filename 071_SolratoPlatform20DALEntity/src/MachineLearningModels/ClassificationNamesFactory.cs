/*
 * Picks the ordered list of classification types for a prediction model's application type and
 * version, and seeds the model with one ClassificationName per type. GetClassificationTypes does
 * the lookup, and AddDefaultClassificationNames calls it and turns each list position into a
 * ClassificationIndex. Seeding only happens while the model has no names yet, so repeated calls
 * add nothing. An unknown application type or version throws ArgumentException before any name is
 * added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Entity.MachineLearningModels
{
    public static class ClassificationNamesFactory
    {
        /// <summary>
        /// The order of this list fixes ClassificationIndex for new binding level screen models:
        /// seven entries, so SlowDissociation gets 0 and SuperStoichiometric gets 6. Reordering it
        /// changes which index each type receives.
        /// </summary>
        public static IReadOnlyList<PredictionModelClassificationTypeDal> BindingLevelScreenClassificationTypes1 { get; } =
            new[]
            {
                PredictionModelClassificationTypeDal.BindingLevelScreenSlowDissociation,
                PredictionModelClassificationTypeDal.BindingLevelScreenBaselineShift,
                PredictionModelClassificationTypeDal.BindingLevelScreenBindingToReference,
                PredictionModelClassificationTypeDal.BindingLevelScreenAtypical,
                PredictionModelClassificationTypeDal.BindingLevelScreenNegativeSlope,
                PredictionModelClassificationTypeDal.BindingLevelScreenPositiveSlope,
                PredictionModelClassificationTypeDal.BindingLevelScreenSuperStoichiometric
            };

        /// <summary>
        /// Twelve types for affinity screen version 1. Their positions become ClassificationIndex,
        /// so AffinityScreenAtypical gets 0 and TooFewConcentrations gets 11.
        /// </summary>
        public static IReadOnlyList<PredictionModelClassificationTypeDal> AffinityScreenClassificationTypes1 { get; } =
            new[]
            {
                PredictionModelClassificationTypeDal.AffinityScreenAtypical,
                PredictionModelClassificationTypeDal.AffinityScreenBaselineDifference,
                PredictionModelClassificationTypeDal.AffinityScreenBindingToReference,
                PredictionModelClassificationTypeDal.AffinityScreenConcentrationsAboveKD,
                PredictionModelClassificationTypeDal.AffinityScreenConcentrationBelowKD,
                PredictionModelClassificationTypeDal.AffinityScreenConstantRmax,
                PredictionModelClassificationTypeDal.AffinityScreenLargeOffset,
                PredictionModelClassificationTypeDal.AffinityScreenNoBinding,
                PredictionModelClassificationTypeDal.AffinityScreenPoorFit,
                PredictionModelClassificationTypeDal.AffinityScreenSubStoichiometric,
                PredictionModelClassificationTypeDal.AffinityScreenSuperStoichiometric,
                PredictionModelClassificationTypeDal.AffinityScreenTooFewConcentrations
            };

        /// <summary>
        /// Fourteen types for affinity screen version 2. It adds AffinityRangePosition and
        /// NotAtSteadyState and reorders the rest, so a shared type can get a different index than
        /// in version 1. For example, Atypical moves from 0 to 1 and TooFewConcentrations from 11
        /// to 6.
        /// </summary>
        public static IReadOnlyList<PredictionModelClassificationTypeDal> AffinityScreenClassificationTypes2 { get; } =
            new[]
            {
                PredictionModelClassificationTypeDal.AffinityScreenAffinityRangePosition,
                PredictionModelClassificationTypeDal.AffinityScreenAtypical,
                PredictionModelClassificationTypeDal.AffinityScreenBaselineDifference,
                PredictionModelClassificationTypeDal.AffinityScreenBindingToReference,
                PredictionModelClassificationTypeDal.AffinityScreenConcentrationsAboveKD,
                PredictionModelClassificationTypeDal.AffinityScreenConcentrationBelowKD,
                PredictionModelClassificationTypeDal.AffinityScreenTooFewConcentrations,
                PredictionModelClassificationTypeDal.AffinityScreenLargeOffset,
                PredictionModelClassificationTypeDal.AffinityScreenNoBinding,
                PredictionModelClassificationTypeDal.AffinityScreenNotAtSteadyState,
                PredictionModelClassificationTypeDal.AffinityScreenPoorFit,
                PredictionModelClassificationTypeDal.AffinityScreenConstantRmax,
                PredictionModelClassificationTypeDal.AffinityScreenSubStoichiometric,
                PredictionModelClassificationTypeDal.AffinityScreenSuperStoichiometric
            };
        
        /// <summary>
        /// Returns one of the three static list instances above, the same object on every call. For
        /// example, (AffinityScreen, 2) yields the fourteen-entry list, while (BindingLevelScreen,
        /// 2) throws ArgumentException naming applicationVersion.
        /// </summary>
        public static IReadOnlyList<PredictionModelClassificationTypeDal> GetClassificationTypes(
            PredictionModelApplicationType applicationType,
            int applicationVersion)
        {
            switch (applicationType)
            {
                case PredictionModelApplicationType.BindingLevelScreen:
                    // Each application type has its own set of valid versions. Binding level
                    // screen accepts only 1, and affinity screen accepts 1 and 2.
                    switch (applicationVersion)
                    {
                        case 1:
                            return BindingLevelScreenClassificationTypes1;
                        default:
                            throw new ArgumentException(
                                "Invalid application version for application type.",
                                nameof(applicationVersion));
                    }
                case PredictionModelApplicationType.AffinityScreen:
                    switch (applicationVersion)
                    {
                        case 1:
                            return AffinityScreenClassificationTypes1;
                        case 2:
                            return AffinityScreenClassificationTypes2;
                        default:
                            throw new ArgumentException(
                                "Invalid application version for application type.",
                                nameof(applicationVersion));
                    }
                // Default is grouped with unknown values so that a model without a real
                // application type is rejected, with the exception naming applicationType.
                case PredictionModelApplicationType.Default:
                default:
                    throw new ArgumentException(
                        "Invalid application type.",
                        nameof(applicationType));
            }
        }
        
        /// <summary>
        /// Dereferences predictionModel and its ClassificationNames collection, so both must be
        /// non-null. The model's ApplicationType, ApplicationVersion and Id must already be set
        /// before the call.
        /// </summary>
        public static void AddDefaultClassificationNames(PredictionModel predictionModel)
        {
            // A single existing name is enough to skip seeding entirely, so a partly filled
            // collection is not completed with the missing types.
            if (predictionModel.ClassificationNames.Any())
            {
                return;
            }
            
            // Invalid type or version throws here, before the loop, which leaves
            // ClassificationNames unchanged.
            var classificationTypes = GetClassificationTypes(
                predictionModel.ApplicationType,
                predictionModel.ApplicationVersion);

            // The loop counter is the list position, so the indices run from 0 to Count - 1 with
            // no gaps, matching the list order.
            for (var i = 0; i < classificationTypes.Count; i ++)
            {
                // Sets both the foreign key and the navigation reference to the owning model.
                // PredictionModelId copies the model's current Id, so an Id assigned later would
                // not reach these names. The user-defined name and purpose start out null.
                predictionModel.ClassificationNames.Add(
                    new ClassificationName
                    {
                        ClassificationIndex = i,
                        ClassificationType = classificationTypes[i],
                        Id = SequentialGuidGenerator.NewSequentialGuid(),
                        PredictionModelId = predictionModel.Id,
                        RowVersion = null,
                        UserDefinedName = null,
                        UserDefinedPurpose = null,
                        PredictionModel = predictionModel
                    });
            }
        }
    }
}
