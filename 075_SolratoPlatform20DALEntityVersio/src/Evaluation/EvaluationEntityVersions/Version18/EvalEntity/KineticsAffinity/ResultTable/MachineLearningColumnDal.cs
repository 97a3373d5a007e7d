/*
 * Machine learning result table columns as a data contract with fixed numbers 0 to 4,
 * Classification first and therefore the default; each member carries EnumMember so it can be
 * serialized.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.ResultTable
{
    [DataContract(Namespace = "")]
    public enum MachineLearningColumnDal
    {
        [EnumMember]
        Classification = 0,
        [EnumMember]
        AcceptanceCertainty = 1,
        [EnumMember]
        BaselineDifference = 2,
        [EnumMember]
        RmaxDividedByExpectedRmax = 3,
        [EnumMember]
        KdFittedRmaxDividedByKdConstantRmax = 4
    }
}
