namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    /// <summary>
    /// Specifies how a curve behaves when changing alignment detail.
    /// </summary>
    public enum AlignmentDetailType
    {
        /// <summary>
        /// Report point detail alignment - All curves which have the selected report point type stored on a report point are included.
        /// </summary>
        ReportPointDetail,

        /// <summary>
        /// Injection detail alignment - All curves which have the selected injection type stored on a report point are included.
        /// </summary>
        InjectionDetail
    }
}
