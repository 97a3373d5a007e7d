using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.Enums
{
    /// <summary>
    /// Stored by member name through EnumMember; None is 0 and is needed to read templates saved
    /// without a sensorgram type.
    /// </summary>
    [DataContract ]
    public enum SensorgramTypeDal
    {
        /// <summary>
        /// [Temporary for OpenFit 6.0.2] before the assay sensorgram types have meaningful values this entry is needed for legacy templates
        /// </summary>
        [EnumMember] None, 
        [EnumMember] Act,
        [EnumMember] Ref,
        [EnumMember] RefSub,
        [EnumMember] Corr,
    }
}
