namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportSpreadsheet.Table
{
    /// <summary>
    /// The modes in which rows may be added to the spreadsheet table.
    /// </summary>
    /// <remarks>
    /// These can de defined per add call of the collection into the table. Not for the entire usage of the table.
    /// </remarks>
    internal enum TableAppendRowsMode
    {
        /// <summary>
        /// The data in every cell of the collection is assumed to overwrite the last row in the spreadsheet, no new rows are added.
        /// </summary>
        AllowAddingNewCellsToExistingRows,

        /// <summary>
        /// The data in every cell is added as an extra row to the spreadsheet.
        /// </summary>
        // If done using this mode, then the last cells of a row have to be shifted down to start a new row.
        AssumeAllCellsAreAddedToNewRowsToImprovePerformance,
    }
}
