/*
 * Flow cell choice: one, two, or two subtracted with one; DataContract members are serialized by
 * name.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.Enums
{
    [DataContract ]
    public enum FlowCellTypeDal
    {
        [EnumMember] One,
        [EnumMember] Two,
        [EnumMember] TwoSubtractedWithOne,
    }
}
