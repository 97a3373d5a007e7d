namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    /// <summary>
    /// The types of alignment that can be selected.
    /// </summary>
    public enum AlignmentType
    {
        /// <summary>
        /// No alignment, all curves have start time zero by default and time units are calculated after the dipping start time.
        /// </summary>
        NoAlignment,

        /// <summary>
        /// Injection alignment, all curves are initially aligned to the start (or stop) event of the injection.
        /// </summary>
        InjectionAlignment,

        /// <summary>
        /// Report point alignment, all curves are initially aligned to the selected report point type.
        /// </summary>
        ReportPointAlignment
    }
}
