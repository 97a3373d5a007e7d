/*
 * Single flow cells and subtracted pairs of flow cells. Members are serialized by name as a data
 * contract.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.Enums
{
    [DataContract]
    public enum FlowCellTypeDal
    {
        /// <summary>
        /// Values are ordinal positions, not cell numbers: One is 0, Three is 3 and
        /// FourSubtractedWithOne is 7. Casting a member to int does not give a cell number.
        /// </summary>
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
