/*
 * Export sort order: SortByChannel 0, the default, or SortByCycle 1.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.EvaluationExport
{
    public enum ExportSortByChannelCycleDal
    {
        SortByChannel = 0,
        SortByCycle = 1
    }
}
