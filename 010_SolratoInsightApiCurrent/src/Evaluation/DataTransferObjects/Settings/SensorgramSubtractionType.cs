/*
 * Sensorgram subtraction choice; NoSubtraction is 0, so a value left unset is NoSubtraction.
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings
{
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
    public enum SensorgramSubtractionType
    {
        NoSubtraction,
        SubtractBlank,
        SubtractCycle,
        SubtractSelfSelfCycles
    }
}
