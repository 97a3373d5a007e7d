/*
 * Lists the classification values for BlsMachineLearning plot data as a data contract with an
 * empty XML namespace. Each value is serialized by its member name, so renaming a member breaks
 * reading existing stored data.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.BlsMachineLearning
{
    [DataContract(Namespace = "")]
    public enum BlsClassificationTypesDal
    {
        [EnumMember]
        Binder,

        [EnumMember]
        BindingToReference,

        [EnumMember]
        NegativeSlope,

        [EnumMember]
        Atypical,

        [EnumMember]
        Non1_1Binder,

        [EnumMember]
        PositiveSlope,

        [EnumMember]
        SlowDissociation,

        [EnumMember]
        SuperStoichiometric,

        [EnumMember]
        BaselineShift,

        [EnumMember]
        NoClassification
    }
}
