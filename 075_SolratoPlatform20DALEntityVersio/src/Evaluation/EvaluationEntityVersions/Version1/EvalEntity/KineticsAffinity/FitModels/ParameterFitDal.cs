/*
 * Fit modes 0 to 2 for a parameter; as a data contract, each is serialized by member name with no
 * XML namespace.
 */
using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.FitModels
{
    [DataContract(Namespace = "")]
    public enum ParameterFitDal
    {
        [EnumMember]
        Fixed = 0,
        [EnumMember]
        FitLocal =1,
        [EnumMember]
        FitGlobal=2
    }
}
