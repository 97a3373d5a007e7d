/*
 * Export options: how images are placed and sized, whether all table columns or only the displayed
 * ones are exported, and whether output is sorted by channel or by cycle.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.EvaluationExport
{
    public enum ExportImagePositionDal
    {
        OneRow,

        MultipleRows,

        TableColumn
    }

    public enum ExportImageSizeDal
    {
        Small,
        
        Medium,
        
        Large
    }

    public enum ExportTableColumnOptionDal
    {
        All,

        CurrentlyDisplayed
    }

    public enum ExportSortByChannelCycleDal
    {
        SortByChannel,

        SortByCycle,
    }
}
