/*
 * Declares an empty abstract base with no members.
 */
namespace Solrato.Platform20.Evaluation.ReportDataExport.ExportService
{
    internal abstract class ReportExportServiceEvaluationItemBase
    {
    }
}
