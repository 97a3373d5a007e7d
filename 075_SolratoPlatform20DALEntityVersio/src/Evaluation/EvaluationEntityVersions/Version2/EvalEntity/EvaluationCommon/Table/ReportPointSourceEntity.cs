/*
 * Column source that takes its value from a report point, found through its key, with ResponseType
 * choosing which response of that point is used.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.Table
{
    public class ReportPointSourceEntity : CurveSourceEntity
    {
        public ReportPointKeyEntity ReportPointKey { get; set; }

        public ResponseTypeDal ResponseType { get; set; }
    }
}
