/*
 * Fit choices for adjustment for control: linear, polynomial or none.
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.AdjustmentForControl
{
    /// <summary>
    /// With no explicit numbers, Linear is value 0 and therefore default(FitType); None sits last
    /// at value 2 rather than at zero.
    /// </summary>
    [SuppressMessage(
        "Microsoft.Design",
        "CA1008:EnumsShouldHaveZeroValue",
        Justification = "No clear option in UI")]
    [SuppressMessage(
        "Microsoft.Naming",
        "CA1717:OnlyFlagsEnumsShouldHavePluralNames",
        Justification = "More natural name than in code. Usually written as FitType antyway.")]
    public enum FitType
    {
        Linear,

        Polynomial,

        None
    }
}
