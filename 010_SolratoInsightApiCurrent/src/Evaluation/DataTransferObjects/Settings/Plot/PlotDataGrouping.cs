/*
 * Grouping for plot data: a mode as EnumData and a custom grouping given as text.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot
{
  public class PlotDataGrouping
  {
    public EnumData DataGroupingMode { get; set; }

    public string CustomDataGrouping { get; set; }
  }
}
