/*
 * Holds export options for evaluation images and tables: where images are placed, their size,
 * whether rows sort by channel or by cycle, and whether all or only displayed table columns are
 * exported.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport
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
