/*
 * Sensorgram chart alignment enums: whether and how curves are aligned, which injection event to
 * align on, and which detail kind applies.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    /// <summary>
    /// Enumeration of AlignmentType
    /// </summary>
    public enum AlignmentType
    {
        /// <summary>
        /// NoAlignment is 0, the default.
        /// </summary>
        NoAlignment,

        InjectionAlignment,

        ReportPointAlignment
    }

    public enum InjectionEvent
    {
        Start,

        End,

        DissociationEnd
    }

    public enum AlignmentDetailType
    {
        ReportPointDetail,

        InjectionDetail
    }
}
