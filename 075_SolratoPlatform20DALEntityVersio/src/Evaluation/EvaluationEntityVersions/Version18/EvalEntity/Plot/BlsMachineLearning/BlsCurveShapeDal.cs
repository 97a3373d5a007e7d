/*
 * Curve shape ratings as a data contract with fixed numbers; Good is 0 and the default, while None
 * is 4.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot.BlsMachineLearning
{
    [DataContract(Namespace = "")]
    public enum BlsCurveShapeDal
    {
        [EnumMember]
        Good = 0,
        [EnumMember]
        Poor = 1,
        [EnumMember]
        Uncertain = 2,
        [EnumMember]
        Na = 3,
        [EnumMember]
        None = 4
    }
}
