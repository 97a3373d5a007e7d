/*
 * Export sort order, by channel (0, the default) or by cycle (1).
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.EvaluationExport
{
    public enum ExportSortByChannelCycleDal
    {
        SortByChannel,
        SortByCycle
    }
}
