/*
 * Classification categories a prediction model can assign, each with an explicit numeric value.
 * Binding level screen categories use 0 to 6 and affinity screen categories start at 1000, so the
 * thousands range separates the two screen kinds.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    public enum PredictionModelClassificationType
    {
        BindingLevelScreenSlowDissociation = 0,
        BindingLevelScreenBaselineShift = 1,
        BindingLevelScreenBindingToReference = 2,
        BindingLevelScreenAtypical = 3,
        BindingLevelScreenNegativeSlope = 4,
        BindingLevelScreenPositiveSlope = 5,
        BindingLevelScreenSuperStoichiometric = 6,
        /// <summary>
        /// Affinity screen values run from 1000 to 1013. Give any new member an explicit number,
        /// because an unnumbered member would take the previous value plus one.
        /// </summary>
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
        AffinityScreenAffinityRangePosition = 1012,
        AffinityScreenNotAtSteadyState = 1013,
    }
}
