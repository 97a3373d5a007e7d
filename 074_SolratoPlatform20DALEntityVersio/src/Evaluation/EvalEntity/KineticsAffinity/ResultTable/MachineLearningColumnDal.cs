/*
 * Machine-learning result columns in the empty XML namespace; because the contract attribute is
 * set, only members marked EnumMember can be written.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable
{
    [DataContract(Namespace = "")]
    public enum MachineLearningColumnDal
    {
        [EnumMember]
        Classification,
        [EnumMember]
        AcceptanceCertainty,
        [EnumMember]
        BaselineDifference,
        [EnumMember]
        RmaxDividedByExpectedRmax,
        [EnumMember]
        KdFittedRmaxDividedByKdConstantRmax,
    }
}
