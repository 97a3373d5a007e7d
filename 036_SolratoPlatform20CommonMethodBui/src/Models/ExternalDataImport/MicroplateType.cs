/*
 * Plate formats for import: 96-well and 384-well.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport
{
    public enum MicroplateType
    {
        Wells96,
        Wells384,
    }
}
