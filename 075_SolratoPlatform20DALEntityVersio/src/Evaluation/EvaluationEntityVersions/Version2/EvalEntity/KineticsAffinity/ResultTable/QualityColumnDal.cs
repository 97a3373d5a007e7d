/*
 * Two quality columns, KineticsChi2 and AffinityChi2, both data contract enum members that
 * serialize by name.
 */
using System.Runtime.Serialization;

// ReSharper disable InconsistentNaming
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.ResultTable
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
