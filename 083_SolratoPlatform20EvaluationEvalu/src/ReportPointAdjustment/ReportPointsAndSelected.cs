/*
 * Immutable result of ChooseSelectedReportPoint: the report point names to offer and the chosen
 * one, where Selected may be null.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment
{
  public class ReportPointsAndSelected
  {
    public IReadOnlyCollection<string> ReportPoints { get; }

    public string Selected { get; }

    public ReportPointsAndSelected(IReadOnlyCollection<string> reportPoints, string selected)
    {
      ReportPoints = reportPoints;
      Selected = selected;
    }
  }
}
