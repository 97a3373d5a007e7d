/*
 * Base curve-analysis model with Normalize and IsLogarithmic flags; KnownType lets serialized Pla
 * and Ec50 models be restored through this base type.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis
{
    [DataContract]
    [KnownType(typeof(PlaModelEntity))]
    [KnownType(typeof(Ec50ModelEntity))]
    public class CurveAnalysisModelEntity
    {
        [DataMember]
        public bool Normalize { get; set; }

        [DataMember]
        public bool IsLogarithmic { get; set; }
    }
}
