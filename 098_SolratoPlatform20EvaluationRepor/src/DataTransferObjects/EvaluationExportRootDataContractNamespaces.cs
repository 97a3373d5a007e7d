/*
 * Holds the CLR namespace of the export data transfer objects as a compile-time string constant.
 */
namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    public static class EvaluationExportRootDataContractNamespaces
    {
        public const string ClrNamespaceRoot = "Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects";
    }
}
