/*
 * Records a column validation problem: its type, the command it relates to and an optional
 * offending value.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport
{
    public class ColumnValidationError
    {
        public ColumnValidationErrorType ValidationErrorType { get; private set; }
        public BaseCommand Command { get; private set; }
        public string Value { get; private set; }

        /// <summary>
        /// Uses an empty string as the value when none is given.
        /// </summary>
        public ColumnValidationError(ColumnValidationErrorType validationErrorType, BaseCommand command) : this(validationErrorType, command, string.Empty)
        {
        }

        public ColumnValidationError(ColumnValidationErrorType validationErrorType, BaseCommand command, string value)
        {
            ValidationErrorType = validationErrorType;
            Command = command;
            Value = value;
        }
    }
}
