/*
 * Defines sensorgram alignment settings: no alignment or alignment by injection or report point,
 * which detail applies, and which of three injection events is chosen.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public enum AlignmentDetailType
    {
        ReportPointDetail,
        InjectionDetail
    }

    public enum AlignmentType
    {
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
}
