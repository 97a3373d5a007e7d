/*
 * Enums for sensorgram alignment: no alignment, or alignment by injection or by report point; the
 * kind of alignment detail; and the injection event used, which is start, end or dissociation end.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
{
    public enum AlignmentType
    {
        NoAlignment,
        InjectionAlignment,
        ReportPointAlignment
    }

    public enum AlignmentDetailType
    {
        ReportPointDetail,
        InjectionDetail
    }

    public enum InjectionEvent
    {
        Start,
        End,
        DissociationEnd
    }
}
