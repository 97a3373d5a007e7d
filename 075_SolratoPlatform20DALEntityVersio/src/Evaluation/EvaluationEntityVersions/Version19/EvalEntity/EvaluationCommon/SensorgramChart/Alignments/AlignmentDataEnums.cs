namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    /// <summary>
    /// Type to indicate which type of alignment is used.
    /// </summary>
    public enum AlignmentDetailType
    {
        /// <summary>
        /// The order does not match AlignmentType, where NoAlignment takes 0. For example,
        /// ReportPointDetail = 0 while ReportPointAlignment = 2.
        /// </summary>
        ReportPointDetail,
        InjectionDetail
    }

    /// <summary>
    /// Type to indicate which type of alignment is used.
    /// </summary>
    public enum AlignmentType
    {
        NoAlignment,
        InjectionAlignment,
        ReportPointAlignment        
    }

    /// <summary>
    /// Start = 0, End = 1, DissociationEnd = 2.
    /// </summary>
    public enum InjectionEvent
    {
        Start,
        End,
        DissociationEnd,
    }
}
