namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table
{
    /// <summary>
    /// The possible types of data in a spreadsheet column.
    /// </summary>
    public enum SpreadsheetDataColumnType
    {
        /// <summary>
        /// Decides how a spreadsheet column's cell values are written and typed.
        /// </summary>
        Boolean,
        Date,
        Number,
        String,
    }
}
