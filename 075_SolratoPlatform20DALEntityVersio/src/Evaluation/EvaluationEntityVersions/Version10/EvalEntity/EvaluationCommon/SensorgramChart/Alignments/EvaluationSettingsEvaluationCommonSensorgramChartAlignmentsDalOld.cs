/*
 * Sensorgram alignment enums: whether curves are aligned and on what, which detail the alignment
 * uses, and which injection event anchors it. Each defaults to its first member.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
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
