/*
 * Column source for a report point value, naming the report point through a ReportPointKeyEntity
 * and the response type as an enum.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Table
{
    public class ReportPointSourceEntity : CurveSourceEntity
    {
        public ReportPointKeyEntity ReportPointKey { get; set; }
        public ResponseTypeDal ResponseType { get; set; }
    }
}
