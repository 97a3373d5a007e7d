/*
 * Alignment detail that points at a report point, given by an injection key with sub-index plus a
 * report point type string.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public class ReportPointDetailEntity : AlignmentDetailEntity
    {
        public ReportPointKeyEntity ReportPointKeyEntity { get; set; }

        /// <summary>
        /// Unlike the other constructor, this one does not set AlignmentDetailType and leaves the
        /// key null.
        /// </summary>
        public ReportPointDetailEntity()
        {
        }

        public ReportPointDetailEntity(ReportPointKeyEntity reportPointKeyEntity)
        {
            ReportPointKeyEntity = reportPointKeyEntity;
            AlignmentDetailType = AlignmentDetailType.ReportPointDetail;
        }
    }

    /// <summary>
    /// Its two properties are null until assigned.
    /// </summary>
    public class ReportPointKeyEntity
    {
        public InjectionTypeAndIndexAndSubIndexEntity InjectionTypeAndIndexAndSubIndexEntity { get; set; }
        public string ReportPointType { get; set; }
    }
}
