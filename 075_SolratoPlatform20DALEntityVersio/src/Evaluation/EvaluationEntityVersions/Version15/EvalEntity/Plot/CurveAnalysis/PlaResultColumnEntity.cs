/*
 * A curve source entry tagged with a PLA results column type enum, registered as a known type by
 * the PLA model.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis
{ 
    public class PlaResultColumnEntity : CurveSourceEntity
    {
        public PlaResultsColumnTypeDal Type { get; set; }
    }
}
