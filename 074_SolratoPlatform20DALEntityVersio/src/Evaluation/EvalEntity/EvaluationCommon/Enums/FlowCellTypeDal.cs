/*
 * Flow cells and subtraction pairs, serialized by member name, from One 0 through
 * FourSubtractedWithOne 7.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums
{
    [DataContract]
    public enum FlowCellTypeDal
    {
        [EnumMember] One,
        [EnumMember] Two,
        [EnumMember] TwoSubtractedWithOne,
        [EnumMember] Three,
        [EnumMember] Four,
        [EnumMember] FourSubtractedWithThree,
        /// <summary>
        /// ThreeSubtractedWithOne is 6 and is placed after the Four entries.
        /// </summary>
        [EnumMember] ThreeSubtractedWithOne,
        [EnumMember] FourSubtractedWithOne
    }
}
