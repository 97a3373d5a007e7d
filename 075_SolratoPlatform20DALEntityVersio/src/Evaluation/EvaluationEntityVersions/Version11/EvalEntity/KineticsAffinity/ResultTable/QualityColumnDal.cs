/*
 * Names the two quality columns of the result table, kinetics Chi2 and affinity Chi2, as data
 * contract members.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.ResultTable
{
    using System.Runtime.Serialization;

    [DataContract(Namespace="")]
    public enum QualityColumnDal
    {
        [EnumMember]
        KineticsChi2 = 0,
        [EnumMember]
        AffinityChi2 = 1
    }
}
