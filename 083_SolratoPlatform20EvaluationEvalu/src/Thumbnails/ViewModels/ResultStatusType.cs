/*
 * Result status levels from None up to High.
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels
{
    [SuppressMessage(
        "Microsoft.Usage",
        "CA2217:DoNotMarkEnumsWithFlags",
        Justification = "Enumemnation of states with ordered semantics.   Several steps must be taken before use of this enum may be used as a flag.")]
    public enum ResultStatusType
    {
        /// <summary>
        /// None is 0 and the default; values rise from 0 to 4, so numeric comparison follows the
        /// declared order.
        /// </summary>
        None,

        Inform,

        Success,

        Medium,

        High
    }
}
