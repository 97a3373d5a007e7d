/*
 * How a fit parameter is handled (fixed, fitted locally or fitted globally), serialized by member
 * name in an empty data contract namespace, plus a plain enum for the fit purpose.
 */
using System.Runtime.Serialization;
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity.FitModels
{
    [DataContract(Namespace = "")]
    public enum ParameterFitDal
    {
        [EnumMember]
        Fixed,
        [EnumMember]
        FitLocal,
        [EnumMember]
        FitGlobal
    }

    public enum FitPurposeDal
    {
        None,
        Affinity,
        Kinetics
    }
}
