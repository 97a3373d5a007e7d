/*
 * Names a position just after or just before one of three points: start, end and dissociation end.
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition
{
    [SuppressMessage(
        "Microsoft.Design",
        "CA1008:EnumsShouldHaveZeroValue",
        Justification = "No actual answer in UI.")]
    [SuppressMessage(
        "Microsoft.Naming",
        "CA1717:OnlyFlagsEnumsShouldHavePluralNames",
        Justification = "UI names is more intuitive than Positions.")]
    public enum RelativePosition
    {
        /// <summary>
        /// Values alternate After then Before for each point, so AfterStart is 0, the default, and
        /// BeforeDissociationEnd is 5.
        /// </summary>
        AfterStart,

        BeforeStart,

        AfterEnd,

        BeforeEnd,

        AfterDissociationEnd,

        BeforeDissociationEnd
    }
}
