/*
 * Holds fit type choices and flow cell choices, the latter marked for DataContract serialization
 * so each member is written by name.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Enums
{
    /// <summary>
    /// None is last at 2, so an unset field of this type reads as Linear, not None.
    /// </summary>
    public enum FitTypeDal
    {
        Linear,
        Polynomial,
        None
    }

    [DataContract]
    public enum FlowCellTypeDal
    {
        [EnumMember]
        One,
        [EnumMember]
        Two,
        [EnumMember]
        TwoSubtractedWithOne,
        [EnumMember]
        Three,
        [EnumMember]
        Four,
        [EnumMember]
        FourSubtractedWithThree,
        [EnumMember]
        ThreeSubtractedWithOne,
        [EnumMember]
        FourSubtractedWithOne
    }
}
