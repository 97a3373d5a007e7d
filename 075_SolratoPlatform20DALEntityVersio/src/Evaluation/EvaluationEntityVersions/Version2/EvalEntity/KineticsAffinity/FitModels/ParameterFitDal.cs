/*
 * Three parameter fit modes; as EnumMember entries of a data contract they serialize by member
 * name, so renaming one changes the serialized form.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.FitModels
{
    [DataContract(Namespace = "")]
    public enum ParameterFitDal
    {
        [EnumMember]
        Fixed,
        [EnumMember]
        FitLocal,
        [EnumMember]
        FitGlobal,
    }
}
