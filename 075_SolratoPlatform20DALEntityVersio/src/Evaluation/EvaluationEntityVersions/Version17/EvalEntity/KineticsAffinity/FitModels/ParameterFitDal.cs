/*
 * Parameter fit modes serialized by name under an empty data contract namespace; Fixed is 0,
 * FitLocal 1, FitGlobal 2.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.FitModels
{
    [DataContract(Namespace="")]
    public enum ParameterFitDal
    {
        [EnumMember]
        Fixed,
        [EnumMember]
        FitLocal,
        [EnumMember]
        FitGlobal
    }
}
