/*
 * One adjustment entry keyed by channel, flow cell, ligand and report point, naming its positive
 * control and, as EnumData, the fit applied to it.
 */
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.KineticsAffinity
{
  public class AdjustmentForControl
  {
    public short Channel { get; set; }

    public string FlowCell { get; set; }

    public string Ligand { get; set; }

    public string ReportPoint { get; set; }

    public PositiveControlSettings PositiveControl { get; set; }

    public EnumData PositiveControlFit { get; set; }
  }
}
