/*
 * Decimal separator choices for imported data: Dot or Comma.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport
{
    public enum ExternalDataImportDecimalCharacter
    {
        Dot,
        Comma
    }
}
