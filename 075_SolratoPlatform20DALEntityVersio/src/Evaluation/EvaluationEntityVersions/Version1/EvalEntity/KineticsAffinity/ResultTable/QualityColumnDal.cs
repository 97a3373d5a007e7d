/*
 * Quality result columns, KineticsChi2 0 and AffinityChi2 1, serialized by name as a data
 * contract.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.ResultTable
{
    [DataContract(Namespace = "")]
    public enum QualityColumnDal
    {
        [EnumMember]
        KineticsChi2=0,
        [EnumMember]
        AffinityChi2=1
    }
}
