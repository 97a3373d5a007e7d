/*
 * Export options for images and tables: image layout and size, sorting by channel or by cycle, and
 * which table columns are exported. Each enum starts at 0 with its first member.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.EvaluationExport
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

    public enum ExportSortByChannelCycleDal
    {
        SortByChannel,
        SortByCycle
    }

    public enum ExportTableColumnOptionDal
    {
        All,
        CurrentlyDisplayed
    }
}
