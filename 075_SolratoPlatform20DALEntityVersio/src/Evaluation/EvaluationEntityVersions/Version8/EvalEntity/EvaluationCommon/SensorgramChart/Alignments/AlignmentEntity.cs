/*
 * Enums for aligning sensorgram chart curves: whether to align and whether by injection or by
 * report point, which kind of detail an alignment holds, and the injection event used (start, end
 * or dissociation end).
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.SensorgramChart.Alignments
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
