/*
 * Data contract base with the normalize and logarithmic flags shared by PlaModelEntity and
 * Ec50ModelEntity, whose constructors both set them to false.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.CurveAnalysis
{
    [DataContract]
    public class CurveAnalysisModelEntity
    {
        [DataMember]
        public bool Normalize { get; set; }

        [DataMember]
        public bool IsLogarithmic { get; set; }
    }
}
