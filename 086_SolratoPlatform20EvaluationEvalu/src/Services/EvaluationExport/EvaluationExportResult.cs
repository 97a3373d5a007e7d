/*
 * Holds the outcome of an export: a success flag that starts true and two error texts that start
 * empty rather than null.
 */
namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.Services.EvaluationExport
{
    public class EvaluationExportResult
    {
        public bool Result { get; set; }
        public string ErrorDescription { get; set; }
        public string ErrorDescriptionDetailed { get; set; }

        public EvaluationExportResult()
        {
            Result = true;
            ErrorDescription = string.Empty;
            ErrorDescriptionDetailed = string.Empty;
        }
    }
}
