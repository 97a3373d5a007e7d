/*
 * Names three layouts for exported images: one row, multiple rows or a table column.
 */
namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models
{
    public enum ExportImagePosition
    {
        OneRow,
        MultipleRows,
        TableColumn
    }
}
