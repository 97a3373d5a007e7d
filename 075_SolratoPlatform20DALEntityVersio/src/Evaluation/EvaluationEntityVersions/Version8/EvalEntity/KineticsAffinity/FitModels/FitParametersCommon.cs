/*
 * How a fit parameter is treated: fixed, fitted locally or fitted globally. The enum is serialized
 * as a data contract by member name, with an empty namespace. A plain enum gives the fit purpose.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity.FitModels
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
