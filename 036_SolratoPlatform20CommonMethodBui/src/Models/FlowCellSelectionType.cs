/*
 * Flow-cell choice. The run summary renders None as an empty line.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public enum FlowCellSelectionType
    {
        None,
        First,
        Second,
        Both
    }
}
