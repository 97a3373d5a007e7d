/*
 * Column source for a report point value, given by the report point key and the response type.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table
{
    using Plot;

    public class ReportPointSourceEntity : CurveSourceEntity
    {
        public SensorgramChart.Alignments.ReportPointKeyEntity ReportPointKey { get; set; }
        public ResponseTypeDal ResponseType { get; set; }
    }
}
