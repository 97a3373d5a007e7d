/*
 * Column source for a value at one report point: the point's key and the response type to use. The
 * response enum comes from the plot namespace imported above.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table
{
    public class ReportPointSourceEntity : CurveSourceEntity
    {
        public ReportPointKeyEntity ReportPointKey { get; set; }
        public ResponseTypeDal ResponseType { get; set; }
    }
}
