/*
 * Classification labels as a data contract with fixed numbers 0 to 9; NoClassification is 9, so a
 * default-initialized value is Binder, not NoClassification.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.BlsMachineLearning
{
    [DataContract(Namespace = "")]
    public enum BlsClassificationTypesDal
    {
        [EnumMember]
        Binder = 0,
        [EnumMember]
        BindingToReference = 1,
        [EnumMember]
        NegativeSlope = 2,
        [EnumMember]
        Atypical = 3,
        /// <summary>
        /// EnumMember has no Value here, so the serialized name is the identifier Non1_1Binder
        /// itself.
        /// </summary>
        [EnumMember]
        Non1_1Binder = 4,
        [EnumMember]
        PositiveSlope = 5,
        [EnumMember]
        SlowDissociation = 6,
        [EnumMember]
        SuperStoichiometric = 7,
        [EnumMember]
        BaselineShift = 8,
        [EnumMember]
        NoClassification = 9
    }
}
