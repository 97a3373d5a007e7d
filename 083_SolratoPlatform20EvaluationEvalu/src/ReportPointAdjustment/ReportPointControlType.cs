/*
 * Role of a report point: sample, positive or negative control, blank, Conc0, or none.
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment
{
    [SuppressMessage(
        "Microsoft.Naming",
        "CA1717:OnlyFlagsEnumsShouldHavePluralNames",
        Justification = "States for report points.")]
    public enum ReportPointControlType
    {
        /// <summary>
        /// Sample is value 0 and the default; None is last, at value 5.
        /// </summary>
        Sample,

        PositiveControl,

        NegativeControl,

        Blank,

        Conc0,

        None
    }
}
