/*
 * Quality columns as a data contract: KineticsChi2 at 0 (the default) and AffinityChi2 at 1.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.ResultTable
{
    [DataContract(Namespace = "")]
    public enum QualityColumnDal
    {
        [EnumMember]
        KineticsChi2 = 0,
        [EnumMember]
        AffinityChi2 = 1
    }
}
