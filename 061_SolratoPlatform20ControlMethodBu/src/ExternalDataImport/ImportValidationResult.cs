/*
 * Bundles the outcome of the pre-import checks: one combined message plus the separate
 * variable-name and string-length results.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.ExternalDataImport
{
    public class ImportValidationResult
    {
        /// <summary>
        /// True if the message has any non-whitespace text or either sub-result reports an error; a
        /// null sub-result counts as passing.
        /// </summary>
        public bool HasValidationError 
        {
            get
            {
                if (string.IsNullOrWhiteSpace(ValidationMessage)
                    && (NewVariableValidationResult == null || !NewVariableValidationResult.HasValidationError) 
                    && (TooLongStringValidationResult == null || !TooLongStringValidationResult.HasValidationError))
                {
                    return false;
                }
                return true;
            }
        }
        public string ValidationMessage { get; set; }
        public ValidationResult NewVariableValidationResult { get; set; }
        public ValidationResult TooLongStringValidationResult { get; set; }

        public ImportValidationResult()
        {
        }
    }
}
