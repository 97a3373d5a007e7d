/*
 * Option enums for exporting an evaluation: where images go (one row, several rows or a table
 * column), image size, whether all or only the shown table columns are exported, and whether to
 * sort by channel or by cycle.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.EvaluationExport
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
