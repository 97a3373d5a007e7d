/*
 * Chooses whether exports sort by channel or by cycle.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.EvaluationExport
{
    public enum ExportSortByChannelCycleDal
    {
        SortByChannel = 0,
        SortByCycle = 1
    }
}
