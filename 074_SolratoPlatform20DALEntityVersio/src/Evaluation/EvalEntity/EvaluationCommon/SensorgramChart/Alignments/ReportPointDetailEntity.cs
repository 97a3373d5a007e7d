namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    /// <summary>
    /// Alignment Detail Entity. Handles all the alignment information
    /// </summary>
    public class ReportPointDetailEntity : AlignmentDetailEntity
    {
        /// <summary>
        /// Gets or sets alignmentReportPointKey.
        /// </summary>
        public ReportPointKeyEntity ReportPointKeyEntity { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportPointDetailEntity"/> class.
        /// </summary>
        public ReportPointDetailEntity()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportPointDetailEntity"/> class.
        /// </summary>
        /// <param name="reportPointKeyEntity">The report point key entity.</param>
        public ReportPointDetailEntity(ReportPointKeyEntity reportPointKeyEntity)
        {
            // Only this constructor sets AlignmentDetailType. The parameterless one leaves it at
            // the enum default, so the tag cannot be relied on after that constructor is used.
            this.ReportPointKeyEntity = reportPointKeyEntity;
            this.AlignmentDetailType = AlignmentDetailType.ReportPointDetail;
        }
    }
}
