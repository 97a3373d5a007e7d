/*
 * Chooses whether an export takes all table columns or only those currently displayed.
 */
namespace Solrato.Platform20.Evaluation.SpreadsheetExportBusiness.Models
{
    public enum ExportTableColumnOption
    {
        All,
        CurrentlyDisplayed
    }
}
