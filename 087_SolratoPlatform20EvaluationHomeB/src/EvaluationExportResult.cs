/*
 * Holds the outcome of an evaluation export as a success flag with a short and a detailed error
 * text.
 */
namespace Solrato.Platform20.Evaluation.HomeBusiness.Models
{
    public class EvaluationExportResult
    {
        public bool Result { get; set; }
        public string ErrorDescription { get; set; }
        public string ErrorDescriptionDetailed { get; set; }

        public EvaluationExportResult()
        {
            // A new result reads as success, with empty rather than null error texts.
            Result = true;
            ErrorDescription = string.Empty;
            ErrorDescriptionDetailed = string.Empty;
        }
    }
}
