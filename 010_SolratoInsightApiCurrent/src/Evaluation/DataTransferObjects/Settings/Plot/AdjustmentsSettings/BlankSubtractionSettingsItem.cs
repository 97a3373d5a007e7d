/*
 * One blank subtraction entry, keyed by channel, sensorgram type, flow cell and ligand, naming the
 * blank control and the subtraction type as EnumData.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.AdjustmentsSettings
{
  public class BlankSubtractionSettingsItem
  {
    public short Channel { get; set; }

    public EnumData SensorgramType { get; set; }

    public string FlowCell { get; set; }

    public string Ligand { get; set; }

    public BlankControlSettings Blank { get; set; }

    public EnumData SubtractionType { get; set; }
  }
}
