/*
 * Base curve-analysis model whose normalization and relative potency type are data members.
 * KnownType admits PlaModelEntity and Ec50ModelEntity in its place when serialized.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis
{
    [DataContract]
    [KnownType(typeof(PlaModelEntity))]
    [KnownType(typeof(Ec50ModelEntity))]
    public class CurveAnalysisModelEntity
    {
        [DataMember]
        public NormalizationTypeDal Normalize { get; set; }
        [DataMember]
        public RelativePotencyTypeDal RelativePotencyType { get; set; }
    }
}
