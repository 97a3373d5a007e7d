/*
 * Lists curve shape grades as a data contract with an empty XML namespace. Values serialize by
 * member name, so renaming one breaks existing stored data.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.BlsMachineLearning
{
    [DataContract(Namespace = "")]
    public enum BlsCurveShapeDal
    {
        [EnumMember]
        Good,
        
        [EnumMember]
        Poor,
        
        [EnumMember]
        Uncertain,
        
        [EnumMember]
        Na,
        
        [EnumMember]
        None
    }
}
