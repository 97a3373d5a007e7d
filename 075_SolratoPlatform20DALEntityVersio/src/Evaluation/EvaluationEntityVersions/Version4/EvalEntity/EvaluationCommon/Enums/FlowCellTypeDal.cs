/*
 * Names which flow cell a curve comes from, with One at 0 and the subtracted pair at 2. As a data
 * contract, each value serializes by its member name.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums
{
    [DataContract]
    public enum FlowCellTypeDal
    {
        [EnumMember] One = 0,
        [EnumMember] Two = 1,
        [EnumMember] TwoSubtractedWithOne = 2,
    }
}
