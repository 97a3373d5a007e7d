/*
 * Marks a fit parameter as fixed, fitted locally or fitted globally, as data contract members.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.FitModels
{
    using System.Runtime.Serialization;

    [DataContract(Namespace="")]
    public enum ParameterFitDal
    {
        [EnumMember]
        Fixed = 0,
        [EnumMember]
        FitLocal = 1,
        [EnumMember]
        FitGlobal  = 2
    }
}
