/*
 * Two quality columns; KineticsChi2 is zero, the default of an unset field.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable
{
    public enum QualityColumnDal
    {
        [EnumMember]
        KineticsChi2,
        [EnumMember]
        AffinityChi2,
    }
}
