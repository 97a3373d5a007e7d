/*
 * Four export options: image layout, image size, sort by channel or cycle, and which table columns
 * go out. Each defaults to its first member, at value 0.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.EvaluationExport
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
        SortByCycle,
    }

    public enum ExportTableColumnOptionDal
    {
        All,
        CurrentlyDisplayed,
    }
}
