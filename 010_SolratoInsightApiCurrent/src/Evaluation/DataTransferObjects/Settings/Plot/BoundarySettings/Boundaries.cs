/*
 * Boundary settings for a plot: a mode as EnumData, three lists of per-group cut-offs (control
 * based, binding level screen and manual), and the ranking settings.
 */
using System.Collections.Generic;
using Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Converters;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.BoundarySettings
{
  public class Boundaries
  {
    public EnumData BoundariesMode { get; set; }

    public List<ControlBasedCutOffSettings> ControlBasedCutOffSettings { get; set; }

    public List<BindingLevelScreenCutOffSettings> BindingLevelScreenCutOffSettings { get; set; }

    public List<ManualCutOffSettings> ManualCutOffSettings { get; set; }

    public Ranking Ranking { get; set; }
  }
}
