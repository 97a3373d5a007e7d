/*
 * Classification labels serialized by member name under an empty contract namespace, from Atypical
 * 0 through PoorFit 12.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.MachineLearning
{
    [DataContract(Namespace = "")]
    public enum ClassificationTypeDal
    {
        [EnumMember] Atypical,
        [EnumMember] BaselineDifference,
        [EnumMember] BindingToReference,
        [EnumMember] ConcentrationsAboveKD,
        [EnumMember] ConcentrationBelowKD,
        [EnumMember] ConstantRmax,
        [EnumMember] LargeOffset,
        [EnumMember] NoBinding,
        [EnumMember] SolventCorrectionIssue,
        [EnumMember] SubStoichiometric,
        [EnumMember] SuperStoichiometric,
        [EnumMember] TooFewConcentrations,
        /// <summary>
        /// Appending a new label after PoorFit keeps the existing values, and renaming a member
        /// changes its serialized form.
        /// </summary>
        [EnumMember] PoorFit
    }
}
