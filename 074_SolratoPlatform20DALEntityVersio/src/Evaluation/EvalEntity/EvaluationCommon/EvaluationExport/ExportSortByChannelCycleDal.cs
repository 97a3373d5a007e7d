namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport
{
    /// <summary>
    /// Options for how to sort the columns of the table in a results export
    /// </summary>
    public enum ExportSortByChannelCycleDal
    {
        /// <summary>
        /// Additional columns are added to show the channel for each curve
        /// </summary>
        SortByChannel,
        /// <summary>
        /// Additional columns are added to show the cycle for each curve
        /// </summary>
        SortByCycle
    }
}
