/*
 * Collects the settings a plot uses: data grouping, injection assignment, axis choices,
 * adjustments, boundaries and curve analysis, plus a binder prediction choice with its model name
 * and version, and a ColorBy string. Unlike the sensorgram settings, the plot uses
 * InjectionAssignmentVariableOnly, so it names no source for response values.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.AdjustmentsSettings;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.BoundarySettings;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.CurveAnalysisSettings;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot
{
  public class PlotSettings
  {
    public PlotDataGrouping DataGrouping { get; set; }
    
    public InjectionAssignmentVariableOnly InjectionAssignment { get; set; }
    
    public AxisSettings AxisSettings { get; set; }

    public Adjustments Adjustments { get; set; }

    public Boundaries Boundaries { get; set; }

    public CurveAnalysis CurveAnalysis { get; set; }

    public EnumData BinderPrediction { get; set; }

    public PredictionModelSettings BinderPredictionModel { get; set; }

    public string ColorBy { get; set; }
  }
}
