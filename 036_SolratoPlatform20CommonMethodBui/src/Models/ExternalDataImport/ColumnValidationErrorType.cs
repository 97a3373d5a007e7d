/*
 * Column-mapping validation errors for external data import. Each has an explicit number from 0 to
 * 6, so reordering members keeps their values.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport
{
    public enum ColumnValidationErrorType
    {
        NoMappingSelected = 0,
        MissingPositionColumn = 1,
        MissingPlateIdColumn = 2,
        MappingSelectedMoreThanOnce = 3,
        CustomMappingWithSameNameMoreThanOnce = 4,
        TooLongStrings = 5,
        UserDefinedVariableNameIsInvalid = 6
    }
}
