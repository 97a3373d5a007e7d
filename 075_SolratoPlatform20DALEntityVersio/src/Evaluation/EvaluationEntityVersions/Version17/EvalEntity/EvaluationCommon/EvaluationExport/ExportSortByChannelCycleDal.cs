/*
 * Export sort order choice; SortByChannel is 0 and so the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport
{
    public enum ExportSortByChannelCycleDal
    {
        SortByChannel,
        SortByCycle
    }
}
