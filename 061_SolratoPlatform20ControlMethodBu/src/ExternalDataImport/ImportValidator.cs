/*
 * Checks column selections and cell contents before an import is applied, and collects the outcome
 * in an ImportValidationResult. Variable-name errors take priority, then over-long cell strings.
 * Only when both pass are the model's column-selection errors turned into user-facing lines, so
 * the message carries text from one of these three sources at most.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.ExternalDataImport
{
    public static class ImportValidator
    {
        /// <summary>
        /// This limit is only quoted in the messages; the actual length checks are made by
        /// NewVariableNameIsTooLong and ValidateContent.
        /// </summary>
        private const int MaxNumberOfCharacters = 50;

        public static ImportValidationResult ValidateValuesAndColumnsBeforeImport(bool hasSingleCommand, ICollection<SelectionColumnViewModel> columns, DynamicDataGridMappedValueHandler cellDataMapping, ExternalDataImportModel importModel)
        {
            var result = new ImportValidationResult
            {
                NewVariableValidationResult = CheckForNewVariableNameWithErrors(columns),
                TooLongStringValidationResult = CheckForTooLongStrings(columns, cellDataMapping, importModel)
            };

            var errorMessage = new StringBuilder();

            // Both sub-results are always set just above, since each helper returns a new
            // ValidationResult, so no null check is needed.
            if (result.NewVariableValidationResult.HasValidationError)
            {
                errorMessage.AppendLine(result.NewVariableValidationResult.ValidationMessage);
            }
            else if (result.TooLongStringValidationResult.HasValidationError)
            {
                errorMessage.AppendLine(result.TooLongStringValidationResult.ValidationMessage);
            }
            else
            {
                // Column-selection errors are asked of the model only when neither earlier check
                // failed.
                TranslateValidationErrors(importModel.ValidateColumnSelections(), errorMessage, hasSingleCommand);
            }

            result.ValidationMessage = errorMessage.ToString();

            return result;
        }

        /// <summary>
        /// One invalid name gives the singular message and several give the plural. The length
        /// check runs only when no names are invalid, so it never overwrites an invalid-name
        /// message.
        /// </summary>
        public static ValidationResult CheckForNewVariableNameWithErrors(ICollection<SelectionColumnViewModel> columns)
        {
            var incorrectUserDefinedNameColumns = columns.Where(col => col.NewVariableNameHasErrors).ToList();
            var newVariableNameIsIncorrect = incorrectUserDefinedNameColumns.Count > 0;
            var message = string.Empty;
            if (incorrectUserDefinedNameColumns.Count == 1)
            {
                message = "One user defined variable name is incorrect.";
            }
            else if (incorrectUserDefinedNameColumns.Count > 1)
            {
                message = "Some user defined variable names are incorrect.";
            }
            if (!newVariableNameIsIncorrect && columns.Any(col => col.NewVariableNameIsTooLong()))
            {
                newVariableNameIsIncorrect = true;
                message = "Some user defined variable name is to long. Max number of characters is " + MaxNumberOfCharacters;
            }
            return new ValidationResult(newVariableNameIsIncorrect, message);
        }

        /// <summary>
        /// Runs only when a mapping handler is present and its cells are non-null. It then checks
        /// every cell of the model's data rows, not the handler's cells, and a single invalid cell
        /// flags the whole import.
        /// </summary>
        public static ValidationResult CheckForTooLongStrings(ICollection<SelectionColumnViewModel> columns, DynamicDataGridMappedValueHandler cellDataMapping, ExternalDataImportModel importModel)
        {
            bool tooLongStrings = false;

            if (cellDataMapping?.Cells() != null && importModel.DataRows().Any(dataRow => dataRow.Cells.Any(cell => !cell.ValidateContent().IsValid)))
            {
                tooLongStrings = true;
            }

            var errorMessage = tooLongStrings ? "Some cells contain too long strings. Max number of characters is " + MaxNumberOfCharacters : string.Empty;

            return new ValidationResult(tooLongStrings, errorMessage);
        }

        /// <summary>
        /// Appends one line per recognized error type and nothing for other types; a null list
        /// leaves the message unchanged.
        /// </summary>
        private static void TranslateValidationErrors(List<ColumnValidationError> validationErrors,
            StringBuilder errorMessage, bool hasSingleCommand)
        {
            if (validationErrors is null)
            {
                return;
            }

            foreach (var error in validationErrors)
            {
                // The command name is added only when several commands are involved and the error
                // names one, for example " for command Dispense." instead of ".".
                var commandPart = hasSingleCommand || error.Command is null
                    ? "."
                    : string.Format(CultureInfo.CurrentCulture,
                        " for command {0}.", error.Command.Name);
                switch (error.ValidationErrorType)
                {
                    case ColumnValidationErrorType.NoMappingSelected:
                        errorMessage.AppendLine("You must match at least one import column with a command variable.");
                        break;
                    case ColumnValidationErrorType.MissingPositionColumn:
                        errorMessage.AppendLine("Missing position information for at least one row" + commandPart +
                            " Make sure all rows with plate id also has a position column.");
                        break;
                    case ColumnValidationErrorType.MissingPlateIdColumn:
                        errorMessage.AppendLine("Missing plate id information for at least one row" + commandPart +
                            " If plate id is defined for one command, it must also be defined for other commands that import positions.");
                        break;
                    case ColumnValidationErrorType.MappingSelectedMoreThanOnce:
                        errorMessage.AppendLine(string.Format(CultureInfo.CurrentCulture,
                            "Variable {0} has been selected more than once" + commandPart, error.Value));
                        break;
                    case ColumnValidationErrorType.CustomMappingWithSameNameMoreThanOnce:
                        errorMessage.AppendLine(string.Format(CultureInfo.CurrentCulture,
                            "Custom variable with name {0} has been selected more than once" + commandPart, error.Value));
                        break;
                }
            }
        }
    }
}
