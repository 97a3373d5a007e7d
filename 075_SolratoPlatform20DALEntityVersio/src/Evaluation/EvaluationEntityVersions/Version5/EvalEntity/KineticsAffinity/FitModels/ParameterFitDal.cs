/*
 * Parameter fit mode, Fixed, FitLocal or FitGlobal, serialized by member name with an empty
 * contract namespace.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.KineticsAffinity.FitModels
{
    [DataContract( Namespace = "")]
    public enum ParameterFitDal
    {
        [EnumMember]Fixed,
        [EnumMember]FitLocal,
        [EnumMember]FitGlobal,
    }
}
