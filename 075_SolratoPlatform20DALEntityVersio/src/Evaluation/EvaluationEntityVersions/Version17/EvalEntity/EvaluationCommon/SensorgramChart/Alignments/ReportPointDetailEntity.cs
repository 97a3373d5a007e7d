/*
 * Alignment detail that names the report point a curve is aligned to.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public class ReportPointDetailEntity : AlignmentDetailEntity
    {
        public ReportPointKeyEntity ReportPointKeyEntity { get; set; }

        /// <summary>
        /// Leaves AlignmentDetailType at its enum default; only the other constructor sets it to
        /// ReportPointDetail.
        /// </summary>
        public ReportPointDetailEntity() { }

        public ReportPointDetailEntity(ReportPointKeyEntity reportPointKeyEntity)
        {
            ReportPointKeyEntity = reportPointKeyEntity;
            AlignmentDetailType = AlignmentDetailType.ReportPointDetail;
        }
    }
}
