/*
 * A cut-off for one group, given by an optional response and an optional percentage above, plus a
 * nullable integer PercentageAboveWithoutBindingBehavior.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.BoundarySettings
{
  public class BindingLevelScreenCutOffSettings
  {
    public string GroupKey { get; set; }

    public NullableDoubleBase64 Response { get; set; }

    public NullableDoubleBase64 PercentageAbove { get; set; }

    public int? PercentageAboveWithoutBindingBehavior { get; set; }
  }
}
