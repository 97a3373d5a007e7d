/*
 * Plot boundary method: None (0), three cut-off kinds, or Ranking (4); the default value is None.
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.BoundarySettings
{
    [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames")]
    public enum BoundariesMode
    {
        None,
        ControlBasedCutOff,
        BindingLevelScreenCutOff,
        ManualCutOff,
        Ranking,
    }
}
