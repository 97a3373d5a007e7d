/*
 * Sample control role: none, positive, negative or blank; each EnumMember is serialized by its
 * name.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.Enums
{
    [DataContract]
    public enum ControlTypeDal
    {
        [EnumMember]
        None, 
        [EnumMember]
        PositiveControl, 
        [EnumMember]
        NegativeControl,
        [EnumMember]
        BlankControl,
    }
}
