/*
 * Fit choice: Linear (0), Polynomial (1) or None (2); the default value 0 therefore means Linear,
 * not None.
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects
{
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
    public enum FitType
    {
        Linear,
        Polynomial,
        None
    }
}
