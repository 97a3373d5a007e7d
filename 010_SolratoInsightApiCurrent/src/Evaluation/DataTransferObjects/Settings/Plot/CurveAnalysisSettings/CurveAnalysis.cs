/*
 * Curve analysis choices as EnumData for mode, fit mode and result table calculation, plus
 * PlaSettings.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.CurveAnalysisSettings
{
  public class CurveAnalysis
  {
    public EnumData CurveAnalysisMode { get; set; }

    public EnumData FitMode { get; set; }

    public EnumData ResultTableCalculationType { get; set; }

    public PlaSettings PlaSettings { get; set; }
  }
}
