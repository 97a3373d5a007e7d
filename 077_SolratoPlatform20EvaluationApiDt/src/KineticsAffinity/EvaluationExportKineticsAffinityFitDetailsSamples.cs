/*
 * Holds the success flag and error texts of one export step, and merges many such results into
 * one. A new instance starts as a success with empty texts. CombineResults reads only the failed
 * results and marks the merged result as failed for the named item once any error text has been
 * collected.
 */
namespace Solrato.Platform20.Evaluation.ApiDtoCreator.ExportService.KineticsAffinity
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class EvaluationExportKineticsAffinityFitDetailsSamples
    {
        public bool IsSuccess { get; set; }
        public string ErrorDescription { get; set; }
        public string ErrorDescriptionDetailed { get; set; }

        public EvaluationExportKineticsAffinityFitDetailsSamples()
        {
            IsSuccess = true;
            ErrorDescription = string.Empty;
            ErrorDescriptionDetailed = string.Empty;
        }

        public static EvaluationExportKineticsAffinityFitDetailsSamples CombineResults(IEnumerable<EvaluationExportKineticsAffinityFitDetailsSamples> allResults, string itemName)
        {
            var exportResultAggregate = new EvaluationExportKineticsAffinityFitDetailsSamples();
            // Successful inputs add nothing. For example, failures (A, "a1") and (B, "b1") give
            // the detail text "A⏎a1⏎B⏎b1⏎".
            foreach (var singleExportResult in allResults.Where(r => !r.IsSuccess))
            {
                exportResultAggregate.ErrorDescriptionDetailed += singleExportResult.ErrorDescription + Environment.NewLine + singleExportResult.ErrorDescriptionDetailed + Environment.NewLine;
            }

            // If the input is empty or every result succeeded, the details stay empty and the
            // default success result is returned unchanged.
            if (string.IsNullOrEmpty(exportResultAggregate.ErrorDescriptionDetailed))
                return exportResultAggregate;
            exportResultAggregate.IsSuccess = false;
            exportResultAggregate.ErrorDescription = "'" + itemName + "' was exported with errors.";
            return exportResultAggregate;
        }
    }
}
