/*
 * Display categories for report points: sample, negative, positive and passive control.
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.ViewModels
{
    [SuppressMessage(
        "Microsoft.Design",
        "CA1008:EnumsShouldHaveZeroValue",
        Justification = "The display enum represents collaps options.")]
    [SuppressMessage(
        "Microsoft.Naming",
        "CA1717:OnlyFlagsEnumsShouldHavePluralNames",
        Justification = "UI states rather than flags.")]
    public enum ReportPointDisplayType
    {
        /// <summary>
        /// Sample is value 0 and the default; NegativeControl comes before PositiveControl here,
        /// the reverse of ReportPointControlType, so casting between the two enums by number
        /// mismatches them.
        /// </summary>
        Sample,

        NegativeControl,

        PositiveControl,

        PassiveControl,
    }
}
