/*
 * The two Chi2 quality columns of the result table, one for kinetics and one for affinity. They
 * are serialized by member name.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.ResultTable
{
    [DataContract(Namespace = "")]
    public enum QualityColumnDal
    {
        [EnumMember]
        KineticsChi2,
        [EnumMember]
        AffinityChi2
    }
}
