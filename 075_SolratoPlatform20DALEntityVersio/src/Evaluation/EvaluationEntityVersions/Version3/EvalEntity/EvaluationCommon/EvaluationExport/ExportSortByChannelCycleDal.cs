/*
 * Two export sort orders; SortByChannel is 0 and the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
{
    public enum ExportSortByChannelCycleDal
    {
        SortByChannel,
        SortByCycle
    }
}
