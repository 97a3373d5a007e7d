/*
 * Grouping for sensorgram data, in the same shape as PlotDataGrouping: a mode and a custom
 * grouping string.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Sensorgram
{
  public class SensorgramDataGrouping
  {
    public EnumData DataGroupingMode { get; set; }

    public string CustomDataGrouping { get; set; }
  }
}
