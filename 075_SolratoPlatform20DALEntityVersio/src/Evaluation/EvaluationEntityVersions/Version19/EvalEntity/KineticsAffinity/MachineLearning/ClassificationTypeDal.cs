/*
 * Classification labels that DataContractSerializer writes by member name with an empty contract
 * namespace, set by Namespace = "". Every member carries EnumMember, so all thirteen, from
 * Atypical at 0 to PoorFit at 12, are serialized.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.MachineLearning
{
    [DataContract(Namespace = "")]
    public enum ClassificationTypeDal
    {
        [EnumMember]
        Atypical,
        [EnumMember]
        BaselineDifference,
        [EnumMember]
        BindingToReference,
        [EnumMember]
        ConcentrationsAboveKD,
        [EnumMember]
        ConcentrationBelowKD,
        [EnumMember]
        ConstantRmax,
        [EnumMember]
        LargeOffset,
        [EnumMember]
        NoBinding,
        [EnumMember]
        SolventCorrectionIssue,
        [EnumMember]
        SubStoichiometric,
        [EnumMember]
        SuperStoichiometric,
        [EnumMember]
        TooFewConcentrations,
        [EnumMember]
        PoorFit
    }
}
