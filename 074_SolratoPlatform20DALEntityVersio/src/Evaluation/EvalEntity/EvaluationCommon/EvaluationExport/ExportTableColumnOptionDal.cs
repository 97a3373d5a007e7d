namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport
{
    /// <summary>
    /// Choose whether all table columns should be exported or only
    /// currently displayed columns.
    /// </summary>
    public enum ExportTableColumnOptionDal
    {
        /// <summary>
        /// All table columns will be exported even if they are not
        /// currently  beeing displayed.
        /// </summary>
        All,
        /// <summary>
        /// Only displayed table columns will be exported.
        /// </summary>
        CurrentlyDisplayed
    }
}
