namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.EvaluationExport
{
    /// <summary>
    /// Enumerate image positions.
    /// </summary>
    public enum ExportImagePositionDal
    {
        /// <summary>
        /// OneRow is 0 and so is the default image position.
        /// </summary>
        OneRow,

        MultipleRows,

        TableColumn
    }

    /// <summary>
    /// Enumerate image sizes.
    /// </summary>
    public enum ExportImageSizeDal
    {
        /// <summary>
        /// Small is 0 and so is the default export size.
        /// </summary>
        Small,

        Medium,

        Large
    }

    /// <summary>
    /// Enumerate of ExportSortByChannelCycle
    /// </summary>
    public enum ExportSortByChannelCycleDal
    {
        /// <summary>
        /// SortByChannel is 0 and so is the default sort.
        /// </summary>
        SortByChannel,

        SortByCycle
    }

    /// <summary>
    /// Enumerate of ExportTableColumnOption
    /// </summary>
    public enum ExportTableColumnOptionDal
    {
        /// <summary>
        /// All is 0, so an unset option exports every column.
        /// </summary>
        All,

        CurrentlyDisplayed
    }
}
