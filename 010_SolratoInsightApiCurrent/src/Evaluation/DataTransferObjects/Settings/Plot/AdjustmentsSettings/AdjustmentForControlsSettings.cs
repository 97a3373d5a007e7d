/*
 * One adjustment-for-controls entry, keyed by channel, sensorgram type, flow cell, ligand and
 * report point. Unlike the kinetics AdjustmentForControl, it holds both a positive and a negative
 * control, each paired with its own fit choice.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.AdjustmentsSettings
{
  public class AdjustmentForControlsSettings
  {
    public short Channel { get; set; }

    public EnumData SensorgramType { get; set; }

    public string FlowCell { get; set; }

    public string Ligand { get; set; }

    public string ReportPoint { get; set; }

    public PositiveControlSettings PositiveControl { get; set; }

    public EnumData PositiveControlFit { get; set; }

    public NegativeControlSettings NegativeControl { get; set; }

    public EnumData NegativeControlFit { get; set; }
  }
}
