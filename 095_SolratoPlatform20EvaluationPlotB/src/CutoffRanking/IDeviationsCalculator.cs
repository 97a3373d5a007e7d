/*
 * Provides per-curve-group control statistics. Two setters choose a current column and a current
 * report point key. The query methods then return the available control names, control averages,
 * standard deviations and an average response for a group.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking
{
  public interface IDeviationsCalculator
  {
    void SetCurrentColumn(ICurvePointSource column);
    void SetCurrentReportPointKey(ReportPointDataModelKey reportPointKey);
    string[] ControlsAvailableFor(CurveGroupModel group);
    double? ControlAverageFor(CurveGroupModel group, string control);
    /// <summary>
    /// Unlike the nullable averages, the standard deviation is a plain double, so implementers must
    /// always return a number.
    /// </summary>
    double ControlStandardDeviationFor(CurveGroupModel group, string control);
    double? AverageResponseFor(CurveGroupModel group);
  }
}
