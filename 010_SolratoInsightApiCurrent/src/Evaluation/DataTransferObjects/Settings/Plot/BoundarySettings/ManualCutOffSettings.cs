/*
 * The simplest cut-off entry: a group key and one optional response value, listed under
 * Boundaries.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.BoundarySettings
{
  public class ManualCutOffSettings
  {
    public string GroupKey { get; set; }

    public NullableDoubleBase64 Response { get; set; }
  }
}
