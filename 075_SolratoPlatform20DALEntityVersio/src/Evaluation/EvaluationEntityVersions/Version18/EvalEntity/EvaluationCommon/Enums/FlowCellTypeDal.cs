/*
 * Flow cell selections as a data contract, with single cells and subtracted pairs interleaved
 * under fixed numbers 0 to 7.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Enums
{
    [DataContract]
    public enum FlowCellTypeDal
    {
        [EnumMember]
        One = 0,
        [EnumMember]
        Two = 1,
        /// <summary>
        /// Numbers follow declaration, not cell number: this pair is 2 while Three is 3, so no
        /// value can be computed from cell indices.
        /// </summary>
        [EnumMember]
        TwoSubtractedWithOne = 2,
        [EnumMember]
        Three = 3,
        [EnumMember]
        Four = 4,
        [EnumMember]
        FourSubtractedWithThree = 5,
        [EnumMember]
        ThreeSubtractedWithOne = 6,
        [EnumMember]
        FourSubtractedWithOne = 7
    }
}
