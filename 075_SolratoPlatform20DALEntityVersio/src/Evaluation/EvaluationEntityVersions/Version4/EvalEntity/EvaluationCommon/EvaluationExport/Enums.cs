/*
 * Holds export layout options: where images go, their size, whether rows sort by channel or cycle,
 * and whether all table columns or only the displayed ones are written. Each type defaults to its
 * 0 member: OneRow, Small, SortByChannel and All.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.EvaluationExport
{
    public enum ExportImagePositionDal
    {
        OneRow = 0,
        MultipleRows = 1,
        TableColumn = 2,
    }

    public enum ExportImageSizeDal
    {
        Small = 0,
        Medium = 1,
        Large = 2,
    }

    public enum ExportSortByChannelCycleDal
    {
        SortByChannel = 0,
        SortByCycle = 1,
    }

    public enum ExportTableColumnOptionDal
    {
        All = 0,
        CurrentlyDisplayed = 1,
    }
}
