/*
 * Holds the per-group Pla settings list and two flags for whether common and individual fits are
 * used.
 */
using System.Collections.Generic;

namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Plot.CurveAnalysisSettings
{
  public class PlaSettings
  {
    public List<PlaGroupSettings> ParallelLineAnalysisGroupSettings { get; set; }

    public bool CommonFit { get; set; }

    public bool IndividualFit { get; set; }
  }
}
