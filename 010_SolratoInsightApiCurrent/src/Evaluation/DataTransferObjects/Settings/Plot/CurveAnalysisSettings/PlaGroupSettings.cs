/*
 * Per-group Pla values: Low, High, LowPercentage and HighPercentage as non-nullable DoubleBase64,
 * unlike the cut-off types, plus a fit message text.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.CurveAnalysisSettings
{
  public class PlaGroupSettings
  {
    public string GroupKey { get; set; }

    public DoubleBase64 Low { get; set; }

    public DoubleBase64 High { get; set; }

    public DoubleBase64 LowPercentage { get; set; }

    public DoubleBase64 HighPercentage { get; set; }

    public string FitMessage { get; set; }
  }
}
