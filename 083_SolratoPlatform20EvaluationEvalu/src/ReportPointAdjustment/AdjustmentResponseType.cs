/*
 * Selects the response an adjustment is based on: relative response or slope.
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment
{
    [SuppressMessage(
        "Microsoft.Naming",
        "CA1717:OnlyFlagsEnumsShouldHavePluralNames",
        Justification = "UI names and description is more important than code structure.")]
    public enum AdjustmentResponseType
    {
        /// <summary>
        /// Value 0, so an unset AdjustmentResponseType field reads as RelativeResponse.
        /// </summary>
        RelativeResponse,

        Slope
    }
}
