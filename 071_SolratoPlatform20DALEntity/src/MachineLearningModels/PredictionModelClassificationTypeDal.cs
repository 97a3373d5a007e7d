/*
 * Classification types a prediction model can carry, numbered in blocks per application: binding
 * level screen types start at 0 and affinity screen types start at 1000.
 */
namespace Solrato.Platform20.DAL.Entity.MachineLearningModels
{

    /// <summary>
    /// The values are explicit, so reordering or inserting members does not shift the number of any
    /// existing member.
    /// </summary>
    public enum PredictionModelClassificationTypeDal
    {
        // Binding level screen version 1 classifications
        BindingLevelScreenSlowDissociation = 0,
        BindingLevelScreenBaselineShift = 1,
        BindingLevelScreenBindingToReference = 2,
        BindingLevelScreenAtypical = 3,
        BindingLevelScreenNegativeSlope = 4,
        BindingLevelScreenPositiveSlope = 5,
        BindingLevelScreenSuperStoichiometric = 6,
        
        // Affinity screen version 1 classifications
        AffinityScreenAtypical = 1000,
        AffinityScreenBaselineDifference = 1001,
        AffinityScreenBindingToReference = 1002,
        AffinityScreenConcentrationsAboveKD = 1003,
        AffinityScreenConcentrationBelowKD = 1004,
        AffinityScreenConstantRmax = 1005,
        AffinityScreenLargeOffset = 1006,
        AffinityScreenNoBinding = 1007,
        AffinityScreenPoorFit = 1008,
        AffinityScreenSubStoichiometric = 1009,
        AffinityScreenSuperStoichiometric = 1010,
        AffinityScreenTooFewConcentrations = 1011,
        
        // Affinity screen version 2 classifications
        
        AffinityScreenAffinityRangePosition = 1012,
        /// <summary>
        /// The version 2 additions continue the 1000 block at 1012 and 1013. Version 2 reuses the
        /// version 1 values for its other twelve types.
        /// </summary>
        AffinityScreenNotAtSteadyState = 1013
    }
}
