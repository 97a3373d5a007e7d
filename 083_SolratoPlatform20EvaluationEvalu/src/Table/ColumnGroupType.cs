/*
 * Categories of table columns: general, inject, absolute response, relative response, custom and
 * slope.
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table
{
    [SuppressMessage(
        "Microsoft.Design",
        "CA1008:EnumsShouldHaveZeroValue",
        Justification = "No obvious column type when doing adding new columns.")]
    [SuppressMessage(
        "Microsoft.Naming",
        "CA1709:IdentifiersShouldBeCasedCorrectly",
        Justification = "RelativeResponse vs relativeResponse, we go with RelativeResponse and helper acronyms.")]
    public enum ColumnGroupType
    {
        /// <summary>
        /// Value 0, so default(ColumnGroupType) is General.
        /// </summary>
        General,

        Inject,

        AbsoluteResponse,

        RelativeResponse,

        Custom,

        /// <summary>
        /// Last at value 5; adding a member above it would shift its number and those of the
        /// members after the insert.
        /// </summary>
        Slope
    }
}
