/*
 * Holds the outcome of one export step as a success flag with a short and a detailed error text,
 * and merges many outcomes into one. A new result starts as a success with empty texts.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService
{
    public class EvaluationExportResult
    {
        public EvaluationExportResult()
        {
            IsSuccess = true;
            ErrorDescription = string.Empty;
            ErrorDescriptionDetailed = string.Empty;
        }

        public bool IsSuccess { get; set; }

        public string ErrorDescription { get; set; }

        public string ErrorDescriptionDetailed { get; set; }

        public static EvaluationExportResult CombineResults(IEnumerable<EvaluationExportResult> allResults, string itemName)
        {
            var combinedResult = new EvaluationExportResult();

            foreach (var result in allResults.Where(r => !r.IsSuccess))
            {
                combinedResult.ErrorDescriptionDetailed += result.ErrorDescription + Environment.NewLine + result.ErrorDescriptionDetailed + Environment.NewLine;
            }

            // Failure is judged by whether any detail text has built up, not by a flag. Each
            // failed input appends at least two newlines, so even a failure with empty texts marks
            // the combined result failed. An empty input gives success.
            if (!string.IsNullOrEmpty(combinedResult.ErrorDescriptionDetailed))
            {
                combinedResult.IsSuccess = false;
                combinedResult.ErrorDescription = "'" + itemName + "' was exported with errors.";
            }

            return combinedResult;
        }
    }
}
