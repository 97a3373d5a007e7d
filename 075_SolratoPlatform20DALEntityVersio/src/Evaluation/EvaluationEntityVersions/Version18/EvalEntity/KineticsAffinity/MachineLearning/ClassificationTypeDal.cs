/*
 * Classification labels as a data contract with fixed numbers 0 to 12. Because the numbers are
 * explicit, members can be reordered in source without changing stored values, but renaming one
 * changes the name DataContractSerializer writes.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.MachineLearning
{
    [DataContract(Namespace = "")]
    public enum ClassificationTypeDal
    {
        /// <summary>
        /// Atypical takes 0, so it is also what a default-initialized value holds.
        /// </summary>
        [EnumMember]
        Atypical = 0,
        [EnumMember]
        BaselineDifference = 1,
        [EnumMember]
        BindingToReference = 2,
        [EnumMember]
        ConcentrationsAboveKD = 3,
        [EnumMember]
        ConcentrationBelowKD = 4,
        [EnumMember]
        ConstantRmax = 5,
        [EnumMember]
        LargeOffset = 6,
        [EnumMember]
        NoBinding = 7,
        [EnumMember]
        SolventCorrectionIssue = 8,
        [EnumMember]
        SubStoichiometric = 9,
        [EnumMember]
        SuperStoichiometric = 10,
        [EnumMember]
        TooFewConcentrations = 11,
        [EnumMember]
        PoorFit = 12
    }
}
