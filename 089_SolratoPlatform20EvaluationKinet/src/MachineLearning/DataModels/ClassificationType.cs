/*
 * Lists the classification labels, each with an explicit number from 0 to 12. Reordering the
 * members therefore does not change their numeric values.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels
{
    public enum ClassificationType
    {
        Atypical = 0,
        BaselineDifference = 1,
        BindingToReference = 2,
        ConcentrationsAboveKD = 3,
        ConcentrationBelowKD = 4,
        ConstantRmax = 5,
        LargeOffset = 6,
        NoBinding = 7,
        SolventCorrectionIssue = 8,
        SubStoichiometric = 9,
        SuperStoichiometric = 10,
        TooFewConcentrations = 11,
        PoorFit = 12
    }
}
