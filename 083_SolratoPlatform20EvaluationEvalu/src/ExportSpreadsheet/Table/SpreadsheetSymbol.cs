namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table
{
    /// <summary>
    /// The possible spreadsheet symbols.
    /// </summary>
    public enum SpreadsheetSymbol
    {
        /// <summary>
        /// Comparison or availability marker that can stand beside a spreadsheet value.
        /// </summary>
        NotAvailable,
        EqualTo,
        GreaterThan,
        LessThan,
    }
}
