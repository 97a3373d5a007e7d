/*
 * Curve analysis kind: None (0), Pla (1) or Ec50 (2), so a value left unset means no analysis.
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.CurveAnalysisSettings
{
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
    public enum CurveAnalysisMode
    {
        None,
        Pla,
        Ec50,
    }
}
