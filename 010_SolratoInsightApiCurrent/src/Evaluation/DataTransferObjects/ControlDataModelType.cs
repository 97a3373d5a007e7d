/*
 * Control role of a sample: none, positive, negative, blank or not applicable, valued 0 through 4.
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects
{
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
    public enum ControlDataModelType
    {
        None,
        PositiveControl,
        NegativeControl,
        BlankControl,
        NotApplicable
    }
}
