/*
 * Curve classification values in the empty XML namespace, each an EnumMember so it can be written.
 * NoClassification comes last, so the zero default of an unset field is Binder, not
 * NoClassification.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.BlsMachineLearning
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
