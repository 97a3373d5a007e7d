/*
 * Two quality columns, 0 and 1, serialized by name under an empty data contract namespace.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.ResultTable
{
    [DataContract(Namespace="")]
    public enum QualityColumnDal
    {
        [EnumMember]
        KineticsChi2,
        [EnumMember]
        AffinityChi2
    }
}
