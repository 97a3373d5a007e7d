/*
 * A per-group cut-off with an optional response, an optional NoOfSD value and a control name,
 * listed under Boundaries.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.BoundarySettings
{
  public class ControlBasedCutOffSettings
  {
    public string GroupKey { get; set; }

    public NullableDoubleBase64 Response { get; set; }

    public NullableDoubleBase64 NoOfSD { get; set; }

    public string Control { get; set; }
  }
}
