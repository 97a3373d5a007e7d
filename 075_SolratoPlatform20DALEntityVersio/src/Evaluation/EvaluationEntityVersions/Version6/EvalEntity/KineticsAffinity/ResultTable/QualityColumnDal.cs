/*
 * Fit quality result columns, one for the Chi2 of the kinetics fit and one for the affinity fit,
 * serialized by name.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.KineticsAffinity.ResultTable
{
    [DataContract(Namespace = "")]
    public enum QualityColumnDal
    {
        [EnumMember]
        KineticsChi2,
        [EnumMember]
        AffinityChi2,
    }
}
